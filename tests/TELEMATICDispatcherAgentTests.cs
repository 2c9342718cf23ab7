using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Fenlalio.Communication.Library;
using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.CommonLibrary.SOA;
using Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR;
using NextWay.Entities.Marketplace;
using NextWay.Entities.Marketplace.Tendering;
using NextWay.Services.Community.Contracts.Common;
using TelematicRegister;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenlalio.Communication.Library.TELEMATICDispatcherAgent.Tests
{
    /// <summary>
    /// Tests share the static Entries and Saved lists, so with parallel runs one test's sends would
    /// appear in another's Single, Empty and DoesNotContain checks.
    /// </summary>
    public class TELEMATICDispatcherAgentTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so clearing both lists here
        /// gives every test an empty store and register. Without this, the Single() on Entries and
        /// the year/000001 entry number would fail whenever an earlier test had already registered
        /// something.
        /// </summary>
        public TELEMATICDispatcherAgentTests()
        {
            MarketplaceStore.Saved.Clear();
            TelematicRegisterService.Entries.Clear();
        }

        /// <summary>
        /// ContentData is a data element of key/value items, with ReplyUniqueIdentifier set to the
        /// given reply and MarketplaceName fixed to "Marketplace". EventType, InternalId and
        /// ExternalId stay at their defaults, so the publish test can check that the agent fills
        /// them in.
        /// </summary>
        private static OutboxItem Item(string replyUniqueIdentifier)
        {
            return new OutboxItem()
            {
                ContentData = "<data><item><key>ReplyUniqueIdentifier</key><value>" + replyUniqueIdentifier + "</value></item>"
                    + "<item><key>MarketplaceName</key><value>Marketplace</value></item></data>"
            };
        }

        /// <summary>
        /// The recipient always carries TELEMATICMode Test, and carries TELEMATICOperation only
        /// when operation is not null, so passing null leaves the field out entirely. Single()
        /// fails the test unless the agent returns exactly one report for the one recipient.
        /// </summary>
        private static DeliveryReport Send(OutboxItem item, string operation)
        {
            CommunicationAddress recipient = new CommunicationAddress();
            recipient.Fields = new List<CommunicationAddressField>() { new CommunicationAddressField() { Name = AddressFieldNameEnum.TELEMATICMode, Value = "Test" } };
            if (operation != null)
            {
                recipient.Fields.Add(new CommunicationAddressField() { Name = AddressFieldNameEnum.TELEMATICOperation, Value = operation });
            }
            return new TELEMATICDispatcherAgent().SendItem(item, new[] { recipient }, false).Single();
        }

        [Fact]
        public void SendItemReportsWhatKeepsItFromTheRegister()
        {
            // Even with an empty recipient array, the agent is expected to return exactly one
            // report, and that report carries the error.
            DeliveryReport noRecipient = new TELEMATICDispatcherAgent().SendItem(Item("REP-1"), new CommunicationAddress[0], false).Single();
            Assert.Equal("No recipient specified.", noRecipient.ErrorMessage);

            Assert.Equal("TELEMATIC REGISTER operation was not specified.", Send(Item("REP-1"), null).ErrorMessage);
            // "PublishRequest" is not a member of TELEMATICOperationEnum, whose only member is
            // PublishReply. The error text is expected to start with the full type name of
            // ArgumentException.
            Assert.StartsWith("System.ArgumentException", Send(Item("REP-1"), "PublishRequest").ErrorMessage);

            // REP-4 is expected to lead to company B2, which has no RegisterConfig. No register
            // host runs in this test, so the configuration check must fail before any call to the
            // register is made.
            DeliveryReport noConfiguration = Send(Item("REP-4"), "PublishReply");
            Assert.Equal("Telematic Register Error: No Configuration Found for Company: B2", noConfiguration.ErrorMessage);
            Assert.Null(noConfiguration.AcknowledgeType);
            // Checked after all four failing sends: none of these paths persists the item or any
            // integration identifier.
            Assert.Empty(MarketplaceStore.Saved);
        }

        [Fact]
        public void GetRequestMessageInfoDescribesTheRequestOrTheReply()
        {
            // For a request, the expected company is B1; for reply REP-2, it is S2. Both share
            // PPI-1 as the process code. DocumentIdentifier is the identifier that was looked up,
            // and DocumentType is the entity's class name.
            RequestMessageInfo request = TELEMATICDispatcherAgent.GetRequestMessageInfo(ProcedureRequest.Repository.GetProcedureRequestByUniqueIdentifierWithNoLock("REQ-1"));
            RequestMessageInfo reply = TELEMATICDispatcherAgent.GetRequestMessageInfo(ProcedureReply.Repository.GetProcedureReplyByUniqueIdentifierWithNoLock("REP-2"));

            Assert.Equal(new[] { "TELEMATICDispatcherAgent", "B1", "SYSTEM", "PPI-1", "REQ-1", "ProcedureRequest" },
                new[] { request.ApplicationName, request.CompanyCode, request.UserCode, request.ProcessCodeBuyerSide, request.DocumentIdentifier, request.DocumentType });
            Assert.Equal(new[] { "TELEMATICDispatcherAgent", "S2", "SYSTEM", "PPI-1", "REP-2", "ProcedureReply" },
                new[] { reply.ApplicationName, reply.CompanyCode, reply.UserCode, reply.ProcessCodeBuyerSide, reply.DocumentIdentifier, reply.DocumentType });
        }

        [Fact]
        public void PublishReplyRegistersTheReplyAndRecordsTheEntry()
        {
            OutboxItem item = Item("REP-1");
            DeliveryReport report;
            // The host listens at the first RegisterConfig's EndpointURL. Disposing it closes the
            // listener before the assertions run, so the next test that starts a host can open the
            // same URL.
            using (ServiceHost host = Program.Start(Program.DefaultUrl))
            {
                report = Send(item, "PublishReply");
            }

            Assert.Null(report.ErrorMessage);
            Assert.Equal(AcknowledgeTypeEnum.Delivered, report.AcknowledgeType);
            Assert.Equal(PETEventTypeEnum.PublishReply, item.EventType);
            Assert.Equal("REP-1", item.InternalId);
            // ExternalId is expected to be the destination unit code, L01280796, which is the same
            // value sent as Codigo_Unidad_Tramitacion_Destino below.
            Assert.Equal("L01280796", item.ExternalId);
            Assert.Contains(item, MarketplaceStore.Saved);

            TelematicRegisterRequest entry = TelematicRegisterService.Entries.Single();
            Assert.Equal("E04800001", entry.De_Destino.Codigo_Entidad_Registral_Destino);
            Assert.Equal("L01280796", entry.De_Destino.Codigo_Unidad_Tramitacion_Destino);
            TelematicRegisterRequestContact supplier = entry.De_Interesado.De_Contacto;
            Assert.Equal(documentTypeIDEnum.NIF, supplier.Tipo_Documento_Identificacion);
            Assert.Equal("B11111111", supplier.Documento_Identificacion);
            Assert.Equal("Suministros Norte SL", supplier.Razon_Social);
            TelematicRegisterRequestAddress contact = supplier.Informacion_Adicional;
            // The same e-mail address fills both eMail and Direccion_Electronica_Habilitada.
            Assert.Equal(new[] { "ES", "Madrid", "Calle Mayor 1", "28001", "info@norte.example", "910000001", "info@norte.example" },
                new[] { contact.Pais, contact.Provincia, contact.Address, contact.CodigoPostal, contact.eMail, contact.Telefono, contact.Direccion_Electronica_Habilitada });
            Assert.Equal("Ana Maria Lopez Garcia", entry.De_Interesado.De_Representante.Razon_Social);
            Assert.Equal("11111111H", entry.De_Interesado.De_Representante.Documento_Identificacion);
            // The summary joins the reply identifier and a text with " - ", and the file number is
            // the parent request, REQ-1.
            Assert.Equal("REP-1 - Oferta de suministro", entry.De_Asunto.Resumen);
            Assert.Equal("REQ-1", entry.De_Asunto.Numero_Expediente);

            List<ExternalIntegrationIdentifierCreateDataContract> identifiers = MarketplaceStore.Saved.OfType<ExternalIntegrationIdentifierCreateDataContract>().ToList();
            // Exactly two identifiers are saved, in this order: one for the published reply and
            // one for the register's response. Both link REP-1 to REQ-1 and share one transaction
            // identifier.
            Assert.Equal(new[] { "PUBLISH_REPLY", "PUBLISH_REPLY_RESPONSE" }, identifiers.Select(identifier => identifier.OperationType));
            Assert.All(identifiers, identifier => Assert.Equal("REP-1", identifier.InternalUniqueIdentifier));
            Assert.All(identifiers, identifier => Assert.Equal("REQ-1", identifier.ParentExternalUniqueIdentifier));
            Assert.Equal(identifiers[0].ExternalTransactionUniqueIdentifier, identifiers[1].ExternalTransactionUniqueIdentifier);
            // The register numbers entries as the year, a slash, and the entry count padded to six
            // digits. Because the constructor emptied Entries, this first entry is 000001.
            Assert.Equal(DateTime.Now.Year + "/000001", identifiers[1].ExternalUniqueIdentifier);
            // The register copies the destination entity and unit into the origin, so the
            // pipe-separated details begin with E04800001 and L01280796. Then come two empty
            // fields, the 14-digit yyyyMMddHHmmss entry time, and the round-trip "o" timestamp.
            Assert.Matches(@"^E04800001\|L01280796\|\|\|\d{14}\|\d{4}-\d\d-\d\dT\S+$", identifiers[1].Details);
        }

        [Fact]
        public void PublishReplyTakesTheRepresentativeFromThePrimaryContactOrTheEarliestActiveMember()
        {
            using (ServiceHost host = Program.Start(Program.DefaultUrl))
            {
                // Sends run one after another and the register appends under a lock, so Entries
                // holds REP-1, REP-2 and REP-3 in that order.
                foreach (string reply in new[] { "REP-1", "REP-2", "REP-3" })
                {
                    Send(Item(reply), "PublishReply");
                }
            }

            List<TelematicRegisterRequestContact> representatives = TelematicRegisterService.Entries.Select(entry => entry.De_Interesado.De_Representante).ToList();
            // Tipo_Documento_Identificacion is compared by enum member name. Traced for REP-1: the
            // representative "Ana Maria Lopez Garcia" gives Nombre "Ana" (first word) and
            // Apellidos "Garcia" (last word).
            Assert.Equal(new[] { "otherPhysicalPersonId", "CIF", "PassportId" }, representatives.Select(representative => representative.Tipo_Documento_Identificacion.ToString()));
            Assert.Equal(new[] { "11111111H", "A22222222", "P5555555" }, representatives.Select(representative => representative.Documento_Identificacion));
            Assert.Equal(new[] { "Ana", "Carlos", "Diana" }, representatives.Select(representative => representative.Nombre));
            Assert.Equal(new[] { "Garcia", "Diaz", "Ortiz" }, representatives.Select(representative => representative.Apellidos));
        }

        [Fact]
        public void PublishReplyReportsARegisterThatCannotBeReached()
        {
            // No host is started here, so nothing listens at the configured URL. The report is
            // expected to carry the full EndpointNotFoundException type name and no
            // acknowledgement, and the item must not be persisted, because persisting only follows
            // a successful register call.
            OutboxItem item = Item("REP-1");

            DeliveryReport report = Send(item, "PublishReply");

            Assert.StartsWith("System.ServiceModel.EndpointNotFoundException", report.ErrorMessage);
            Assert.Null(report.AcknowledgeType);
            Assert.DoesNotContain(item, MarketplaceStore.Saved);
        }
    }
}
