/*
 * Delivers an outbox item to a telematic register web service as a published procedure reply, and
 * records the exchange through the common integration service. SendItem takes the first recipient,
 * reads its operation and mode fields and hands off to SendItemToTELEMATIC. That method turns the
 * item's XML content into a key/value dictionary and routes the only supported operation to
 * PublishReply. PublishReply loads the reply, its request, the profile instance and the buyer and
 * supplier companies, then fetches the buyer's register configuration. It then writes a
 * PUBLISH_REPLY integration record, builds and sends the SOAP request, and on a usable answer
 * writes a PUBLISH_REPLY_RESPONSE record under the same transaction code, stamps and persists the
 * item, and reports delivery. Results reach the caller as entries appended to a shared list of
 * delivery reports, and exceptions raised from the operation parse onward become error entries
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

using Fenlalio.Communication.Library;
using Fenlalio.Communication.Library.DispatcherAgent;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.CommonLibrary.BusinessTransactions;

using NextWay.Entities.Marketplace.ProcedureProfile;
using NextWay.Entities.Marketplace.Tendering;
using NextWay.Entities.Marketplace.References;
using NextWay.Services.Marketplace.Contracts.Vortalconnect;
using NextWay.Services.Community.Contracts.Common;
using NextWay.Services.Community.Contracts.Companies;
using NextWay.Services.Community.Contracts.Users;

using System.ServiceModel;
using System.Windows.Forms;
using Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR;

namespace Fenlalio.Communication.Library.TELEMATICDispatcherAgent
{
    /// <summary>
    /// Only the two GetRequestMessageInfo overloads are static, so other code can build message
    /// headers without creating an agent.
    /// </summary>
    public class TELEMATICDispatcherAgent : DispatcherAgentBase
    {

        /// <summary>
        /// As a struct, this pair is copied on assignment, so a changed copy leaves the original
        /// untouched.
        /// </summary>
        public struct Parameter
        {
            public string Name { get; set; }
            public object Value;
        }

        /// <summary>
        /// Backing cache for ExecutableDir; a null or empty value means the directory has not been
        /// worked out yet.
        /// </summary>
        string _executableDir = null;

        /// <summary>
        /// Only the first recipient is processed, and any later entries in targetRecipients are
        /// ignored. The returned list holds the reports appended for that one recipient, by this
        /// method or by the methods it calls.
        /// </summary>
        public override IEnumerable<DeliveryReport> SendItem(OutboxItem item, IEnumerable<CommunicationAddress> targetRecipients, bool isAsyncCall)
        {
            // The event type is set before any validation, so the item carries it even when the
            // send stops early with an error.
            item.EventType = PETEventTypeEnum.PublishReply;

            var deliveryReports = new List<DeliveryReport>();

            // FirstOrDefault gives null for an empty sequence, which the check below turns into an
            // error report.
            var targetRecipient = targetRecipients.FirstOrDefault();

            if (targetRecipient == null)
            {
                string errorMessage = "No recipient specified.";
                // There is no recipient to attach here, so the error report is created with a null
                // address.
                AddErrorsToDeliveryReportList(deliveryReports, targetRecipient, errorMessage);
                return deliveryReports;
            }

            // Fields are matched by name, and if a name appears twice the first match wins.
            var telematicOperationField = targetRecipient.Fields.FirstOrDefault(field => field.Name == AddressFieldNameEnum.TELEMATICOperation);
            var telematicModeField = targetRecipient.Fields.FirstOrDefault(field => field.Name == AddressFieldNameEnum.TELEMATICMode);

            // Stays 0 when the recipient has no mode field.
            int modeValue = 0;

            // Enum.Parse is case-sensitive by default, accepts numeric strings and throws on
            // unknown names. This parse sits outside the try block below, so an exception here
            // leaves SendItem instead of becoming a report.
            if (telematicModeField != null)
                modeValue = (int)(CommunicationsHelper.TELEMATICModeEnum)
                                 Enum.Parse(typeof(CommunicationsHelper.TELEMATICModeEnum), telematicModeField.Value);

            if (telematicOperationField == null)
            {
                string errorMessage = "TELEMATIC REGISTER operation was not specified.";
                AddErrorsToDeliveryReportList(deliveryReports, targetRecipient, errorMessage);
                return deliveryReports;
            }

            // Everything from the operation parse through the remote calls runs inside this block,
            // so exceptions become an error report holding the full exception text. That includes
            // exceptions PublishReply raises before its own try, such as a missing dictionary key
            // or a failed lookup.
            try
            {
                CommunicationsHelper.TELEMATICOperationEnum operation =
                    (CommunicationsHelper.TELEMATICOperationEnum)
                    Enum.Parse(typeof(CommunicationsHelper.TELEMATICOperationEnum), telematicOperationField.Value);

                // The callee appends its reports to deliveryReports and returns nothing.
                SendItemToTELEMATIC(item, deliveryReports, targetRecipient, modeValue, operation);
            }
            catch (Exception ex)
            {
                AddErrorsToDeliveryReportList(deliveryReports, targetRecipient, ex.ToString());
            }

            return deliveryReports;
        }

        /// <summary>
        /// The content XML is parsed before the operation is checked, so malformed content fails
        /// even for an operation that would be rejected.
        /// </summary>
        private void SendItemToTELEMATIC(OutboxItem item, List<DeliveryReport> reports, CommunicationAddress recipient, int mode, CommunicationsHelper.TELEMATICOperationEnum operation)
        {
            var data = GetKeyValuePairDictionary(item.ContentData);

            // PublishReply is the only operation handled, and any other parsed value produces an
            // error report that names it.
            switch (operation)
            {
                case CommunicationsHelper.TELEMATICOperationEnum.PublishReply:
                    {
                        PublishReply(reports, recipient, mode, data, item);
                    }
                    break;
                default:
                    {
                        string errorMessage = "TELEMATIC REGISTER operation '" + operation + "' is not valid.";
                        AddErrorsToDeliveryReportList(reports, recipient, errorMessage);
                    }
                    break;
            }
        }

        /// <summary>
        /// Each lookup feeds the next: reply by key, then its request, then the request's profile
        /// instance for the catalog name. The buyer company comes from the request originator's
        /// owner and the supplier from the reply's owner company code.
        /// </summary>
        private void PublishReply(List<DeliveryReport> reports, CommunicationAddress targetRecipient, int mode, Dictionary<string, string> data, OutboxItem item)
        {
            // The dictionary indexer throws KeyNotFoundException when the content has no
            // ReplyUniqueIdentifier key, and SendItem catches it.
            ProcedureReply procedureReply = ProcedureReply.Repository.GetProcedureReplyByUniqueIdentifierWithNoLock(data["ReplyUniqueIdentifier"]);
            ProcedureRequest procedureRequest = ProcedureRequest.Repository.GetProcedureRequestByUniqueIdentifierWithNoLock(procedureReply.RequestUniqueIdentifier);
            ProcedureProfileInstance ppi = ProcedureProfileInstance.Repository.GetProcedureProfileInstanceByUniqueIdentifier(procedureRequest.PPI);

            CompanyRef companyBuyer = CompanyRef.Repository.GetCompanyRefByCode(procedureRequest.OriginatorParty.Owner.Code);
            CompanyRef companySupplier = CompanyRef.Repository.GetCompanyRefByCode(procedureReply.OwnerCompanyCode);

            TelematicRegisterConfigDataContract telematicRegisterConfig = null;

            // The configuration is keyed by buyer company code and catalog name. Its header comes
            // from the request, so its company code is the originator party's.
            using (VortalconnectServiceClient client = new VortalconnectServiceClient())
            {
                GetTelematicRegisterConfigByCompanyIdentifierRequestMessage requestMessage = new GetTelematicRegisterConfigByCompanyIdentifierRequestMessage(GetRequestMessageInfo(procedureRequest));
                requestMessage.CompanyCode = companyBuyer.Code;
                requestMessage.CatalogName = ppi.CatalogName;

                GetTelematicRegisterConfigByCompanyIdentifierResponseMessage response = client.GetTelematicRegisterConfigByCompanyIdentifier(requestMessage);

                if (response != null && response.QueryResult != null && response.QueryResult.Items != null && response.QueryResult.Items.Count > 0)
                {
                    // When several configurations come back, only the first is used.
                    telematicRegisterConfig = response.QueryResult.Items.FirstOrDefault();
                }
                else
                {
                    AddErrorsToDeliveryReportList(reports, targetRecipient, "Telematic Register Error: No Configuration Found for Company: " + companyBuyer.Code);
                    // Returning here disposes the client and makes no SOAP call and no integration
                    // record.
                    return;
                }
            }

            try
            {
                using (TelematicRegisterFacadeSoapClient telematicRegisterFacadeSoapClient = new TelematicRegisterFacadeSoapClient())
                {
                    // One transaction code links the PUBLISH_REPLY record written next to the
                    // PUBLISH_REPLY_RESPONSE record written after the call. The request message
                    // itself carries a separate GUID.
                    string transactionCode = Guid.NewGuid().ToString();

                    //Create ExternalIntegrationIdentifier
                    CreateExternalIntegrationIdentifier(procedureRequest.UniqueIdentifier, procedureReply, procedureReply.UniqueIdentifier, "ProcedureReplyUniqueIdentifier",
                        null, data["MarketplaceName"], "PUBLISH_REPLY", transactionCode,
                        DateTime.UtcNow, null);

                    // The endpoint from the buyer's configuration replaces the one the client was
                    // constructed with, so each buyer can have a different register URL.
                    telematicRegisterFacadeSoapClient.Endpoint.Address =
                        new System.ServiceModel.EndpointAddress(telematicRegisterConfig.EndpointURL);

                    // The request is built here, after the PUBLISH_REPLY record already exists, so
                    // a failure while building it still leaves that record in place.
                    TelematicRegisterRequest requestModel = CreateTelematicRegisterRequest(procedureRequest, procedureReply, companyBuyer, companySupplier, telematicRegisterConfig);

                    TelematicRegisterResponse result = telematicRegisterFacadeSoapClient.TelematicRegisterAction(requestModel);

                    // Delivery counts as successful only when the answer carries an origin block;
                    // a null result or a missing block gives the "No data received" error instead.
                    if (result != null && result.De_Origen_o_Remitente != null)
                    {
                        // The detail joins six origin fields with "|" in a fixed order: entity
                        // code, unit code, entity decoding, unit decoding, entry date-time, entry
                        // timestamp. For example "E1|U1|Entity|Unit|d|t"; a null field appends
                        // nothing, leaving two separators next to each other.
                        StringBuilder detailBuilder = new StringBuilder();
                        detailBuilder.Append(result.De_Origen_o_Remitente.Codigo_Entidad_Registral_Origen);
                        detailBuilder.Append("|");
                        detailBuilder.Append(result.De_Origen_o_Remitente.Codigo_Unidad_Tramitacion_Origen);
                        detailBuilder.Append("|");
                        detailBuilder.Append(result.De_Origen_o_Remitente.Decodificacion_Entidad_Registral_Origen);
                        detailBuilder.Append("|");
                        detailBuilder.Append(result.De_Origen_o_Remitente.Decodificacion_Unidad_Tramitacion_Origen);
                        detailBuilder.Append("|");
                        detailBuilder.Append(result.De_Origen_o_Remitente.Fecha_Hora_Entrada);
                        detailBuilder.Append("|");
                        detailBuilder.Append(result.De_Origen_o_Remitente.Timestamp_Entrada);

                        // The response record stores the entry registration number as its external
                        // identifier and reuses the earlier transaction code.
                        CreateExternalIntegrationIdentifier(procedureRequest.UniqueIdentifier, procedureReply, procedureReply.UniqueIdentifier, "ProcedureReplyUniqueIdentifier", result.De_Origen_o_Remitente.Numero_Registro_Entrada, data["MarketplaceName"], "PUBLISH_REPLY_RESPONSE", transactionCode, 
                            DateTime.UtcNow, detailBuilder.ToString());

                        // ExternalId takes the origin processing unit code, not the registration
                        // number stored in the response record.
                        item.InternalId = procedureReply.UniqueIdentifier;
                        item.ExternalId = result.De_Origen_o_Remitente.Codigo_Unidad_Tramitacion_Origen;

                        // The success report is added only after Persist returns, so an exception
                        // from Persist yields an error report even though both integration records
                        // were already written.
                        item.Persist();

                        AddSuccessToDeliveryReportList(reports, targetRecipient, AcknowledgeTypeEnum.Delivered);
                    }
                    else
                    {
                        AddErrorsToDeliveryReportList(reports, targetRecipient, "Telematic Register Error: No data received.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the SOAP call land here after the PUBLISH_REPLY record was written,
                // so that record remains without a response partner.
                AddErrorsToDeliveryReportList(reports, targetRecipient, ex.ToString());
            }
        }

        #region Private Methods

        /// <summary>
        /// Every key element at any depth becomes an entry whose value is the value element beside
        /// it under the same parent. For example
        /// &lt;item&gt;&lt;key&gt;MarketplaceName&lt;/key&gt;&lt;value&gt;M&lt;/value&gt;&lt;/item&gt;
        /// gives MarketplaceName -&gt; M. A repeated key makes Add throw ArgumentException, and a
        /// parent with no value child makes the read throw.
        /// </summary>
        private Dictionary<string, string> GetKeyValuePairDictionary(string xml)
        {
            Dictionary<string, string> keyValuePair = new Dictionary<string, string>();

            // Assigning InnerXml parses the whole string, and invalid XML throws XmlException.
            XmlDocument xmlDoc = new XmlDocument()
            {
                InnerXml = xml
            };

            XmlNodeList keys = xmlDoc.SelectNodes("//key");

            foreach (XmlNode keyNode in keys)
            {
                string key = keyNode.InnerText;
                // SelectSingleNode("value") looks only at direct children of the key's parent and
                // takes the first match if there are several.
                string value = keyNode.ParentNode.SelectSingleNode("value").InnerText;
                keyValuePair.Add(key, value);
            }

            return keyValuePair;
        }

        /// <summary>
        /// Header built for calls made on behalf of a request. The company is the originator
        /// party's, the process code is the request's PPI and the document type is
        /// "ProcedureRequest"; application name and user come from common settings.
        /// </summary>
        public static global::Fenlalio.CommonLibrary.SOA.RequestMessageInfo GetRequestMessageInfo(ProcedureRequest procedureRequest)
        {
            global::Fenlalio.CommonLibrary.SOA.RequestMessageInfo requestMessageInfo = new global::Fenlalio.CommonLibrary.SOA.RequestMessageInfo()
            {
                ApplicationName = global::Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                CompanyCode = procedureRequest.OriginatorParty.CompanyCode,
                UserCode = global::Fenlalio.CommonLibrary.Common.CommonSettings.SystemUserCode,
                ProcessCodeBuyerSide = procedureRequest.PPI,
                DocumentIdentifier = procedureRequest.UniqueIdentifier,
                DocumentType = "ProcedureRequest"
            };
            return requestMessageInfo;
        }

        /// <summary>
        /// Reply counterpart of the header above, with company, PPI and identifier taken from the
        /// reply. Both integration-record writers use it.
        /// </summary>
        public static global::Fenlalio.CommonLibrary.SOA.RequestMessageInfo GetRequestMessageInfo(ProcedureReply procedureReply)
        {
            global::Fenlalio.CommonLibrary.SOA.RequestMessageInfo requestMessageInfo = new global::Fenlalio.CommonLibrary.SOA.RequestMessageInfo()
            {
                ApplicationName = global::Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                CompanyCode = procedureReply.OwnerCompanyCode,
                UserCode = global::Fenlalio.CommonLibrary.Common.CommonSettings.SystemUserCode,
                ProcessCodeBuyerSide = procedureReply.PPI,
                DocumentIdentifier = procedureReply.UniqueIdentifier,
                DocumentType = "ProcedureReply"
            };
            return requestMessageInfo;
        }

        /// <summary>
        /// Returns the directory two levels above the folder holding the running executable, worked
        /// out once and then cached. For example, root\bin\Debug\agent.exe gives root.
        /// </summary>
        public string ExecutableDir
        {
            get
            {
                if (string.IsNullOrEmpty(_executableDir))
                {
                    var filePath = Application.ExecutablePath;
                    FileInfo curFileInfo = new FileInfo(filePath);
                    _executableDir = curFileInfo.Directory.Parent.Parent.FullName;
                }
                return _executableDir;
            }
        }

        /// <summary>
        /// The request is filled in sections. Internal control gets fixed values and a new exchange
        /// GUID, and the destination comes from the buyer's configuration. The interested party
        /// comes from the supplier company and one of its users, and the subject from the reply and
        /// request identifiers.
        /// </summary>
        private TelematicRegisterRequest CreateTelematicRegisterRequest(ProcedureRequest request, ProcedureReply reply, CompanyRef companyBuyer, CompanyRef companySupplier, TelematicRegisterConfigDataContract telematicRegisterConfig)
        {
            TelematicRegisterRequest telematicRegisterRequest = new TelematicRegisterRequest();

            telematicRegisterRequest.De_Internos_Control = new TelematicRegisterIControl();
            telematicRegisterRequest.De_Internos_Control.Evento_Publicacion = "PUBLISH_REPLY";
            // A new GUID per request, unrelated to the transaction code stored in the integration
            // records.
            telematicRegisterRequest.De_Internos_Control.Identificador_Intercambio = Guid.NewGuid().ToString();
            telematicRegisterRequest.De_Internos_Control.Tipo_Registro = "0"; //0=Entrada
            telematicRegisterRequest.De_Internos_Control.Observaciones_Apunte = null;
            telematicRegisterRequest.De_Internos_Control.Indicador_Prueba = false;

            telematicRegisterRequest.De_Destino = new TelematicRegisterRequestDestination();
            // Destination codes come from the configuration, and their decodings are left null.
            telematicRegisterRequest.De_Destino.Codigo_Entidad_Registral_Destino = telematicRegisterConfig.RemoteEntity;
            telematicRegisterRequest.De_Destino.Decodificacion_Entidad_Registral_Destino = null;
            telematicRegisterRequest.De_Destino.Codigo_Unidad_Tramitacion_Destino = telematicRegisterConfig.RemoteRegisterUnity;
            telematicRegisterRequest.De_Destino.Decodificacion_Unidad_Tramitacion_Destino = null;

            telematicRegisterRequest.De_Interesado = new TelematicRegisterRequestInterested();
            telematicRegisterRequest.De_Interesado.De_Contacto = new TelematicRegisterRequestContact();
            // The supplier is identified by its VAT number under the NIF type. Its name fills
            // business name, first name and surnames alike.
            telematicRegisterRequest.De_Interesado.De_Contacto.Tipo_Documento_Identificacion = documentTypeIDEnum.NIF;
            telematicRegisterRequest.De_Interesado.De_Contacto.Documento_Identificacion = companySupplier.VAT;
            telematicRegisterRequest.De_Interesado.De_Contacto.Razon_Social = companySupplier.Name;
            telematicRegisterRequest.De_Interesado.De_Contacto.Nombre = companySupplier.Name;
            telematicRegisterRequest.De_Interesado.De_Contacto.Apellidos = companySupplier.Name;

            // When the company service returns no contact, this is an empty address object, so
            // every contact field below keeps its default.
            var companyContact = GetCompanyContact(companySupplier);

            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional = new TelematicRegisterRequestAddress();
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.Pais = companyContact.Pais;
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.Provincia = companyContact.Provincia;
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.Address = companyContact.Address;
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.CodigoPostal = companyContact.CodigoPostal;
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.eMail = companyContact.eMail;
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.Telefono = companyContact.Telefono;
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.Direccion_Electronica_Habilitada = companyContact.Direccion_Electronica_Habilitada;
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.Canal_Preferente_Comunicacion = companyContact.Canal_Preferente_Comunicacion;
            telematicRegisterRequest.De_Interesado.De_Contacto.Informacion_Adicional.Observaciones = companyContact.Observaciones;

            string interestedUserName = null;
            string interestedUserIdentification = null;
            IDCardTypeDataContract interestedUserIdentificationType = IDCardTypeDataContract.Undefined;
            // Overwritten in every branch of the switch below.
            documentTypeIDEnum interestedUserKind = documentTypeIDEnum.PassportId;

            // The representative user is the company's primary contact if one exists, otherwise
            // the earliest created active member; every out value can come back null or Undefined.
            FindSupplierCompanyUserData(companySupplier.Code, out interestedUserName, out interestedUserIdentification, out interestedUserIdentificationType);

            // Splits on single spaces and keeps the first token as first name and the last as
            // surname, dropping middle tokens. "Ana Maria Lopez" gives Ana and Lopez, and "Ana"
            // alone gives Ana for both. "Ana " splits into "Ana" and "", so the surname is empty.
            string[] interestedUserNameParts = interestedUserName.Split(new string[] { " " }, StringSplitOptions.None);
            string interestedUserFirstName = interestedUserNameParts.Length > 1 ? interestedUserNameParts[0] : interestedUserName;
            string interestedUserLastName = interestedUserNameParts.Length > 1 ? interestedUserNameParts[interestedUserNameParts.Length - 1] : interestedUserName;
            
            // Undefined maps to CIF and PassportId to PassportId. PhysicalPersonId and any other
            // value map to otherPhysicalPersonId.
            switch (interestedUserIdentificationType)
            {
                case IDCardTypeDataContract.Undefined:
                    interestedUserKind = documentTypeIDEnum.CIF;
                    break;
                case IDCardTypeDataContract.PassportId:
                    interestedUserKind = documentTypeIDEnum.PassportId;
                    break;
                case IDCardTypeDataContract.PhysicalPersonId:
                    interestedUserKind = documentTypeIDEnum.otherPhysicalPersonId;
                    break;
                default:
                    interestedUserKind = documentTypeIDEnum.otherPhysicalPersonId;
                    break;
            }

            // The representative holds the chosen user's identification, with the full name as
            // business name and the split parts as first name and surname.
            telematicRegisterRequest.De_Interesado.De_Representante = new TelematicRegisterRequestContact();
            telematicRegisterRequest.De_Interesado.De_Representante.Tipo_Documento_Identificacion = interestedUserKind;
            telematicRegisterRequest.De_Interesado.De_Representante.Documento_Identificacion = interestedUserIdentification;
            telematicRegisterRequest.De_Interesado.De_Representante.Razon_Social = interestedUserName;
            telematicRegisterRequest.De_Interesado.De_Representante.Nombre = interestedUserFirstName;
            telematicRegisterRequest.De_Interesado.De_Representante.Apellidos = interestedUserLastName;

            telematicRegisterRequest.De_Asunto = new TelematicRegisterRequestSubject();
            // The summary reads "<reply id> - <reply reference>". The external reference is the
            // reply identifier and the file number is the request identifier.
            telematicRegisterRequest.De_Asunto.Resumen = reply.UniqueIdentifier + " - " + reply.Reference;
            telematicRegisterRequest.De_Asunto.Codigo_Asunto_Segun_Destino = null;
            telematicRegisterRequest.De_Asunto.Referencia_Externa = reply.UniqueIdentifier;
            telematicRegisterRequest.De_Asunto.Numero_Expediente = request.UniqueIdentifier;

            return telematicRegisterRequest;
        }

        /// <summary>
        /// The country comes from the company's origin code, not from the contact. The phone falls
        /// back to the mobile number only when PhoneNumber is null, so an empty string is kept. The
        /// e-mail also fills the electronic address, and the preferred channel is always
        /// electronicAddress.
        /// </summary>
        private TelematicRegisterRequestAddress GetCompanyContact(CompanyRef company)
        {
            TelematicRegisterRequestAddress companyContact = new TelematicRegisterRequestAddress();

            using (CompaniesServiceClient client = new CompaniesServiceClient())
            {
                // The header is the current business transaction context, not one built from a
                // request or reply.
                GetCompanyContactFromCompanyCodeRequestMessage requestMessage =
                    new GetCompanyContactFromCompanyCodeRequestMessage(Fenlalio.CommonLibrary.BusinessTransactions.BusinessTransaction.CurrentContext);
                requestMessage.CompanyCode = company.Code;

                GetCompanyContactFromCompanyCodeResponseMessage response = client.GetCompanyContactFromCompanyCode(requestMessage);

                if (response.QueryResult != null)
                {
                    companyContact.Pais = company.CountryOriginCode;
                    companyContact.Provincia = response.QueryResult.Province;
                    companyContact.Address = response.QueryResult.StreetAddress;
                    companyContact.CodigoPostal = response.QueryResult.ZipCode;
                    companyContact.eMail = response.QueryResult.EmailAddress;
                    companyContact.Telefono = response.QueryResult.PhoneNumber != null ? response.QueryResult.PhoneNumber : response.QueryResult.MobilePhone;
                    companyContact.Direccion_Electronica_Habilitada = response.QueryResult.EmailAddress;
                    companyContact.Canal_Preferente_Comunicacion = communicationChannelPrefEnum.electronicAddress;
                    companyContact.Observaciones = null;
                }
            }

            return companyContact;
        }

        /// <summary>
        /// Sends one create entry to the common service, marked as integrated with the given date.
        /// Its integration type is the name of the TELEMATIC_DISPATCHER_AGENT address type. The
        /// reply supplies only the message header, and PublishReply passes the request identifier
        /// as parent.
        /// </summary>
        private void CreateExternalIntegrationIdentifier(string parentExternalUniqueIdentifier, ProcedureReply procedureReply, string internalUniqueIdentifier, string internalIdentifierType, string externalUniqueIdentifier, string marketplaceName, string operationType, string externalTransactionUniqueIdentifier, DateTime registerDate, string details)
        {
            using (CommonServiceClient client = new CommonServiceClient())
            {
                CUDExternalIntegrationIdentifierRequestMessage requestMessage = new CUDExternalIntegrationIdentifierRequestMessage(GetRequestMessageInfo(procedureReply));
                requestMessage.EntitiesToCreate = new global::Fenlalio.CommonLibrary.SOA.CustomListDataContract<ExternalIntegrationIdentifierCreateDataContract>();
                ExternalIntegrationIdentifierCreateDataContract itemToAdd = new ExternalIntegrationIdentifierCreateDataContract()
                {
                    InternalUniqueIdentifier = internalUniqueIdentifier,
                    ExternalUniqueIdentifier = externalUniqueIdentifier,
                    IntegrationType = CommunicationAddressTypeEnum.TELEMATIC_DISPATCHER_AGENT.ToString(),
                    OperationType = operationType,
                    InternalIdentifierType = internalIdentifierType,
                    MarketplaceName = marketplaceName,
                    ParentExternalUniqueIdentifier = parentExternalUniqueIdentifier,
                    ExternalTransactionUniqueIdentifier = externalTransactionUniqueIdentifier,
                    Integrated = true,
                    Details = details,
                    IntegrationDate = registerDate
                };
                requestMessage.EntitiesToCreate.Add(itemToAdd);
                client.CUDExternalIntegrationIdentifier(requestMessage);
            }
        }

        /// <summary>
        /// Serializes the model to UTF-8 XML and posts it as one integration message keyed by the
        /// reply identifier, with the reply-based header.
        /// </summary>
        private void CreateExternalIntegrationMessage(object model, OutboxItem outboxItem, ProcedureRequest procedureRequest, ProcedureReply procedureReply, string externalUniqueIdentifier, string marketplaceName, string operationType)
        {
            using (CommonServiceClient client = new CommonServiceClient())
            {
                CUDExternalIntegrationMessageRequestMessage requestMessage =
                    new CUDExternalIntegrationMessageRequestMessage(
                        GetRequestMessageInfo(procedureReply));
                requestMessage.EntitiesToCreate =
                    new global::Fenlalio.CommonLibrary.SOA.CustomListDataContract<ExternalIntegrationMessageCreateDataContract>();

                ExternalIntegrationMessageCreateDataContract itemToAdd =
                    CreateExternalIntegrationMessage(procedureReply.UniqueIdentifier,
                        externalUniqueIdentifier,
                        operationType,
                        "ProcedureReplyUniqueIdentifier",
                        marketplaceName,
                        model.SerializeToXml(Encoding.UTF8));

                requestMessage.EntitiesToCreate.Add(itemToAdd);
                client.CUDExternalIntegrationMessage(requestMessage);
            }
        }

        /// <summary>
        /// Only builds the contract; the integration type here is the literal "TELEMATIC_REGISTER",
        /// not the address type name used for identifier records.
        /// </summary>
        private ExternalIntegrationMessageCreateDataContract CreateExternalIntegrationMessage(
            string internalUniqueIdentifier,
            string externalUniqueIdentifier,
            string operationType,
            string internalIdentifierType,
            string marketplaceName,
            string detail)
        {
            ExternalIntegrationMessageCreateDataContract itemToAdd = new ExternalIntegrationMessageCreateDataContract()
            {
                InternalUniqueIdentifier = internalUniqueIdentifier,
                ExternalUniqueIdentifier = externalUniqueIdentifier,
                IntegrationType = "TELEMATIC_REGISTER",
                OperationType = operationType,
                InternalIdentifierType = internalIdentifierType,
                MarketplaceName = marketplaceName,
                Details = detail
            };
            return itemToAdd;
        }

        /// <summary>
        /// The out values are reset first, so an empty company code returns null, null and
        /// Undefined without any service call.
        /// </summary>
        private void FindSupplierCompanyUserData(string companyCode, out string interestedUserName, out string interestedUserIdentification, out IDCardTypeDataContract interestedUserIdentificationType)
        {
            interestedUserName = null;
            interestedUserIdentification = null;
            interestedUserIdentificationType = IDCardTypeDataContract.Undefined;

            if (!string.IsNullOrEmpty(companyCode))
            {
                bool hasSupplierUserFromPrimaryContact = false;

                using (CompaniesServiceClient client = new CompaniesServiceClient())
                {
                    GetCompanyPrimaryContactByCodeRequestMessage requestMessage = new GetCompanyPrimaryContactByCodeRequestMessage(Fenlalio.CommonLibrary.BusinessTransactions.BusinessTransaction.CurrentContext);
                    requestMessage.Code = companyCode;
                    GetCompanyPrimaryContactByCodeResponseMessage response = client.GetCompanyPrimaryContactByCode(requestMessage);
                    // Once a primary contact is found, the active-member fallback is skipped even
                    // if that user's contact lookup returns nothing.
                    if (response.QueryResult != null)
                    {
                        UserRef userRef = UserRef.Repository.GetUserRefByCode(response.QueryResult.UserCode);
                        GetSupplierUserData(response.QueryResult.UserCode, out interestedUserName, out interestedUserIdentification, out interestedUserIdentificationType);
                        hasSupplierUserFromPrimaryContact = true;
                    }
                }
                if (!hasSupplierUserFromPrimaryContact)
                {
                    using (UsersServiceClient client = new UsersServiceClient())
                    {
                        UserGetActiveMembersByCompanyCodeOrderedByNameRequestMessage requestMessage = new UserGetActiveMembersByCompanyCodeOrderedByNameRequestMessage(Fenlalio.CommonLibrary.BusinessTransactions.BusinessTransaction.CurrentContext);
                        requestMessage.QueryParameters = new UserGetActiveMembersByCompanyCodeOrderedByNameQueryParametersDataContract();
                        requestMessage.QueryParameters.CompanyCode = companyCode;
                        UserGetActiveMembersByCompanyCodeOrderedByNameResponseMessage response = client.UserGetActiveMembersByCompanyCodeOrderedByName(requestMessage);
                        if (response.QueryResult != null && response.QueryResult.Items != null && response.QueryResult.Items.Count > 0)
                        {
                            // Picks the earliest created active member; OrderBy is stable, so ties
                            // keep the order the service returned them in.
                            var item = (from currentQueryResult in response.QueryResult.Items
                                        orderby currentQueryResult.CreateDate
                                        select currentQueryResult).First();
                            interestedUserName = item.DisplayName;
                            interestedUserIdentification = item.IDCardNumber;
                            interestedUserIdentificationType = item.IDCardType;
                        }
                        else
                        {
                            // Leaves the outputs at null and Undefined when the company has no
                            // active members.
                            interestedUserName = null;
                            interestedUserIdentification = null;
                            interestedUserIdentificationType = IDCardTypeDataContract.Undefined;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The out values default to null and Undefined and are replaced only when the contact
        /// lookup returns a result. The complete name is preferred, and the display name is used
        /// when it is null or empty.
        /// </summary>
        private void GetSupplierUserData(string sellerUserCode, out string interestedUserName, out string interestedUserIdentification, out IDCardTypeDataContract interestedUserIdentificationType)
        {
            interestedUserName = null;
            interestedUserIdentification = null;
            interestedUserIdentificationType = IDCardTypeDataContract.Undefined;

            if (!string.IsNullOrEmpty(sellerUserCode))
            {
                using (CommonServiceClient client = new CommonServiceClient())
                {
                    GetContactsByUserCodeRequestMessage requestMessage = new GetContactsByUserCodeRequestMessage(Fenlalio.CommonLibrary.BusinessTransactions.BusinessTransaction.CurrentContext);
                    requestMessage.QueryParameters = new GetContactsByUserCodeQueryParametersDataContract();
                    requestMessage.QueryParameters.UserCode = sellerUserCode;
                    GetContactsByUserCodeResponseMessage response = client.GetContactsByUserCode(requestMessage);
                    if (response.QueryResult != null)
                    {
                        interestedUserName = string.IsNullOrEmpty(response.QueryResult.CompleteName) ? response.QueryResult.DisplayName : response.QueryResult.CompleteName;
                        interestedUserIdentification = response.QueryResult.IDCardNumber;
                        interestedUserIdentificationType = response.QueryResult.IDCardType;
                    }
                }
            }
        }

        #endregion Private Methods
    }
}
