// Stand-in for Fenlalio's common library: settings, XML serialization, the outbox item, the request message
// information and list that the SOA services take, and the business transaction's context.
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Fenlalio.CommonLibrary.SOA;
using NextWay.Entities.Marketplace;

namespace Fenlalio.CommonLibrary.Common
{
    public static class CommonSettings
    {
        public static string ApplicationName
        {
            get { return ConfigurationManager.AppSettings["ApplicationName"]; }
        }

        public static string SystemUserCode
        {
            get { return ConfigurationManager.AppSettings["SystemUserCode"]; }
        }
    }

    public static class XmlSerializationExtensions
    {
        public static string SerializeToXml(this object value, Encoding encoding)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings() { Encoding = encoding });
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                writer.Flush();
                stream.Position = 0;
                return new StreamReader(stream, encoding).ReadToEnd();
            }
        }
    }
}

namespace Fenlalio.CommonLibrary.Entities.Communications
{
    public enum PETEventTypeEnum
    {
        PublishReply
    }

    public class OutboxItem
    {
        public PETEventTypeEnum EventType { get; set; }
        public string ContentData { get; set; }
        public string InternalId { get; set; }
        public string ExternalId { get; set; }

        public void Persist()
        {
            MarketplaceStore.Saved.Add(this);
        }
    }
}

namespace Fenlalio.CommonLibrary.SOA
{
    public class RequestMessageInfo
    {
        public string ApplicationName { get; set; }
        public string CompanyCode { get; set; }
        public string UserCode { get; set; }
        public string ProcessCodeBuyerSide { get; set; }
        public string DocumentIdentifier { get; set; }
        public string DocumentType { get; set; }
    }

    public class CustomListDataContract<T> : List<T>
    {
    }

    public class RequestMessage
    {
        public RequestMessage(RequestMessageInfo requestMessageInfo)
        {
            RequestMessageInfo = requestMessageInfo;
        }

        public RequestMessageInfo RequestMessageInfo { get; private set; }
    }

    public class ResponseMessage<TQueryResult>
    {
        public TQueryResult QueryResult { get; set; }
    }

    public class ListQueryResultDataContract<T>
    {
        public ListQueryResultDataContract(IEnumerable<T> items)
        {
            Items = new CustomListDataContract<T>();
            Items.AddRange(items);
        }

        public CustomListDataContract<T> Items { get; set; }
    }
}

namespace Fenlalio.CommonLibrary.BusinessTransactions
{
    public static class BusinessTransaction
    {
        public static RequestMessageInfo CurrentContext { get; set; } = new RequestMessageInfo();
    }
}
