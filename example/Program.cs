// Does the part of the communication service that loads dispatcher agents and hands them outbox items,
// which is not rebuilt here: Example.exe REPLY_ID MARKETPLACE_NAME [FIELD=VALUE ...]
using System;
using System.Linq;
using System.Xml.Linq;

using Fenlalio.Communication.Library;
using Fenlalio.CommonLibrary.Entities.Communications;

namespace Fenlalio.Communication.Library.TELEMATICDispatcherAgent.Example
{
    /// <summary>
    /// Sends one outbox item to a recipient built from command-line arguments and prints the
    /// delivery reports and the item's identifiers.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            OutboxItem item = new OutboxItem();
            // Fewer than two arguments makes args[0] or args[1] throw IndexOutOfRangeException.
            item.ContentData = new XElement("data",
                new XElement("item", new XElement("key", "ReplyUniqueIdentifier"), new XElement("value", args[0])),
                new XElement("item", new XElement("key", "MarketplaceName"), new XElement("value", args[1]))).ToString();

            CommunicationAddress recipient = new CommunicationAddress();
            // Each extra argument splits at its first '=' only, so "Name=a=b" yields value "a=b";
            // without '=' pair[1] throws, and Enum.Parse throws on a name matching no member
            // exactly, case included.
            recipient.Fields = args.Skip(2).Select(arg => arg.Split(new[] { '=' }, 2)).Select(pair => new CommunicationAddressField()
            {
                Name = (AddressFieldNameEnum)Enum.Parse(typeof(AddressFieldNameEnum), pair[0]),
                Value = pair[1]
            }).ToList();

            foreach (DeliveryReport report in new TELEMATICDispatcherAgent().SendItem(item, new[] { recipient }, false))
            {
                // A null ErrorMessage counts as delivered; otherwise only the error text is
                // printed.
                Console.WriteLine(report.ErrorMessage == null ? "Delivered: " + report.AcknowledgeType : "Error: " + report.ErrorMessage);
            }
            Console.WriteLine("InternalId: " + item.InternalId);
            Console.WriteLine("ExternalId: " + item.ExternalId);
        }
    }
}
