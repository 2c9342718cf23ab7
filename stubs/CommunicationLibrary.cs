// Stand-in for Fenlalio's communication library, the host side that loads dispatcher agents and hands them
// outbox items: the base class of the agents, delivery reports and the recipient's address fields.
using System.Collections.Generic;

using Fenlalio.CommonLibrary.Entities.Communications;

namespace Fenlalio.Communication.Library
{
    public enum AddressFieldNameEnum
    {
        TELEMATICOperation,
        TELEMATICMode
    }

    public enum AcknowledgeTypeEnum
    {
        Delivered
    }

    public enum CommunicationAddressTypeEnum
    {
        TELEMATIC_DISPATCHER_AGENT
    }

    public static class CommunicationsHelper
    {
        public enum TELEMATICModeEnum
        {
            Test,
            Production
        }

        public enum TELEMATICOperationEnum
        {
            PublishReply
        }
    }

    public class CommunicationAddressField
    {
        public AddressFieldNameEnum Name { get; set; }
        public string Value { get; set; }
    }

    public class CommunicationAddress
    {
        public List<CommunicationAddressField> Fields { get; set; }
    }

    public class DeliveryReport
    {
        public CommunicationAddress Recipient { get; set; }
        public AcknowledgeTypeEnum? AcknowledgeType { get; set; }
        public string ErrorMessage { get; set; }
    }
}

namespace Fenlalio.Communication.Library.DispatcherAgent
{
    public abstract class DispatcherAgentBase
    {
        public abstract IEnumerable<DeliveryReport> SendItem(OutboxItem item, IEnumerable<CommunicationAddress> targetRecipients, bool isAsyncCall);

        protected void AddErrorsToDeliveryReportList(List<DeliveryReport> reports, CommunicationAddress recipient, string errorMessage)
        {
            reports.Add(new DeliveryReport() { Recipient = recipient, ErrorMessage = errorMessage });
        }

        protected void AddSuccessToDeliveryReportList(List<DeliveryReport> reports, CommunicationAddress recipient, AcknowledgeTypeEnum acknowledgeType)
        {
            reports.Add(new DeliveryReport() { Recipient = recipient, AcknowledgeType = acknowledgeType });
        }
    }
}
