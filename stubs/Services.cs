// Stand-in for NextWay's marketplace and community services, WCF servers of the marketplace: each client answers
// from the in-memory marketplace of the entities' stand-in, and keeps what it is asked to create.
using System;
using System.Linq;

using Fenlalio.CommonLibrary.SOA;
using NextWay.Entities.Marketplace;
using NextWay.Services.Community.Contracts.Common;

namespace NextWay.Services.Marketplace.Contracts.Vortalconnect
{
    public class TelematicRegisterConfigDataContract
    {
        public string CompanyCode { get; set; }
        public string CatalogName { get; set; }
        public string EndpointURL { get; set; }
        public string RemoteEntity { get; set; }
        public string RemoteRegisterUnity { get; set; }
    }

    public class GetTelematicRegisterConfigByCompanyIdentifierRequestMessage : RequestMessage
    {
        public GetTelematicRegisterConfigByCompanyIdentifierRequestMessage(RequestMessageInfo requestMessageInfo) : base(requestMessageInfo)
        {
        }

        public string CompanyCode { get; set; }
        public string CatalogName { get; set; }
    }

    public class GetTelematicRegisterConfigByCompanyIdentifierResponseMessage : ResponseMessage<ListQueryResultDataContract<TelematicRegisterConfigDataContract>>
    {
    }

    public class VortalconnectServiceClient : IDisposable
    {
        public GetTelematicRegisterConfigByCompanyIdentifierResponseMessage GetTelematicRegisterConfigByCompanyIdentifier(GetTelematicRegisterConfigByCompanyIdentifierRequestMessage requestMessage)
        {
            return new GetTelematicRegisterConfigByCompanyIdentifierResponseMessage()
            {
                QueryResult = new ListQueryResultDataContract<TelematicRegisterConfigDataContract>(MarketplaceStore.Select<TelematicRegisterConfigDataContract>("RegisterConfig")
                    .Where(config => config.CompanyCode == requestMessage.CompanyCode && config.CatalogName == requestMessage.CatalogName))
            };
        }

        public void Dispose()
        {
        }
    }
}

namespace NextWay.Services.Community.Contracts.Companies
{
    public class CompanyContactDataContract
    {
        public string Code { get; set; }
        public string Province { get; set; }
        public string StreetAddress { get; set; }
        public string ZipCode { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string MobilePhone { get; set; }
    }

    public class CompanyPrimaryContactDataContract
    {
        public string Code { get; set; }
        public string UserCode { get; set; }
    }

    public class GetCompanyContactFromCompanyCodeRequestMessage : RequestMessage
    {
        public GetCompanyContactFromCompanyCodeRequestMessage(RequestMessageInfo requestMessageInfo) : base(requestMessageInfo)
        {
        }

        public string CompanyCode { get; set; }
    }

    public class GetCompanyContactFromCompanyCodeResponseMessage : ResponseMessage<CompanyContactDataContract>
    {
    }

    public class GetCompanyPrimaryContactByCodeRequestMessage : RequestMessage
    {
        public GetCompanyPrimaryContactByCodeRequestMessage(RequestMessageInfo requestMessageInfo) : base(requestMessageInfo)
        {
        }

        public string Code { get; set; }
    }

    public class GetCompanyPrimaryContactByCodeResponseMessage : ResponseMessage<CompanyPrimaryContactDataContract>
    {
    }

    public class CompaniesServiceClient : IDisposable
    {
        public GetCompanyContactFromCompanyCodeResponseMessage GetCompanyContactFromCompanyCode(GetCompanyContactFromCompanyCodeRequestMessage requestMessage)
        {
            return new GetCompanyContactFromCompanyCodeResponseMessage()
            {
                QueryResult = MarketplaceStore.Select<CompanyContactDataContract>("Company").FirstOrDefault(company => company.Code == requestMessage.CompanyCode)
            };
        }

        public GetCompanyPrimaryContactByCodeResponseMessage GetCompanyPrimaryContactByCode(GetCompanyPrimaryContactByCodeRequestMessage requestMessage)
        {
            return new GetCompanyPrimaryContactByCodeResponseMessage()
            {
                QueryResult = MarketplaceStore.Select<CompanyPrimaryContactDataContract>("Company").FirstOrDefault(company => company.Code == requestMessage.Code && company.UserCode != null)
            };
        }

        public void Dispose()
        {
        }
    }
}

namespace NextWay.Services.Community.Contracts.Users
{
    public class UserGetActiveMembersByCompanyCodeOrderedByNameQueryParametersDataContract
    {
        public string CompanyCode { get; set; }
    }

    public class UserGetActiveMembersByCompanyCodeOrderedByNameRequestMessage : RequestMessage
    {
        public UserGetActiveMembersByCompanyCodeOrderedByNameRequestMessage(RequestMessageInfo requestMessageInfo) : base(requestMessageInfo)
        {
        }

        public UserGetActiveMembersByCompanyCodeOrderedByNameQueryParametersDataContract QueryParameters { get; set; }
    }

    public class UserGetActiveMembersByCompanyCodeOrderedByNameResponseMessage : ResponseMessage<ListQueryResultDataContract<UserDataContract>>
    {
    }

    public class UsersServiceClient : IDisposable
    {
        public UserGetActiveMembersByCompanyCodeOrderedByNameResponseMessage UserGetActiveMembersByCompanyCodeOrderedByName(UserGetActiveMembersByCompanyCodeOrderedByNameRequestMessage requestMessage)
        {
            return new UserGetActiveMembersByCompanyCodeOrderedByNameResponseMessage()
            {
                QueryResult = new ListQueryResultDataContract<UserDataContract>(MarketplaceStore.Select<UserDataContract>("User")
                    .Where(user => user.CompanyCode == requestMessage.QueryParameters.CompanyCode && user.Active)
                    .OrderBy(user => user.DisplayName))
            };
        }

        public void Dispose()
        {
        }
    }
}

namespace NextWay.Services.Community.Contracts.Common
{
    public enum IDCardTypeDataContract
    {
        Undefined,
        PassportId,
        PhysicalPersonId
    }

    public class UserDataContract
    {
        public string Code { get; set; }
        public string CompanyCode { get; set; }
        public bool Active { get; set; }
        public DateTime CreateDate { get; set; }
        public string CompleteName { get; set; }
        public string DisplayName { get; set; }
        public string IDCardNumber { get; set; }
        public IDCardTypeDataContract IDCardType { get; set; }
    }

    public class ExternalIntegrationIdentifierCreateDataContract
    {
        public string InternalUniqueIdentifier { get; set; }
        public string ExternalUniqueIdentifier { get; set; }
        public string IntegrationType { get; set; }
        public string OperationType { get; set; }
        public string InternalIdentifierType { get; set; }
        public string MarketplaceName { get; set; }
        public string ParentExternalUniqueIdentifier { get; set; }
        public string ExternalTransactionUniqueIdentifier { get; set; }
        public bool Integrated { get; set; }
        public string Details { get; set; }
        public DateTime IntegrationDate { get; set; }
    }

    public class ExternalIntegrationMessageCreateDataContract
    {
        public string InternalUniqueIdentifier { get; set; }
        public string ExternalUniqueIdentifier { get; set; }
        public string IntegrationType { get; set; }
        public string OperationType { get; set; }
        public string InternalIdentifierType { get; set; }
        public string MarketplaceName { get; set; }
        public string Details { get; set; }
    }

    public class CUDExternalIntegrationIdentifierRequestMessage : RequestMessage
    {
        public CUDExternalIntegrationIdentifierRequestMessage(RequestMessageInfo requestMessageInfo) : base(requestMessageInfo)
        {
        }

        public CustomListDataContract<ExternalIntegrationIdentifierCreateDataContract> EntitiesToCreate { get; set; }
    }

    public class CUDExternalIntegrationMessageRequestMessage : RequestMessage
    {
        public CUDExternalIntegrationMessageRequestMessage(RequestMessageInfo requestMessageInfo) : base(requestMessageInfo)
        {
        }

        public CustomListDataContract<ExternalIntegrationMessageCreateDataContract> EntitiesToCreate { get; set; }
    }

    public class GetContactsByUserCodeQueryParametersDataContract
    {
        public string UserCode { get; set; }
    }

    public class GetContactsByUserCodeRequestMessage : RequestMessage
    {
        public GetContactsByUserCodeRequestMessage(RequestMessageInfo requestMessageInfo) : base(requestMessageInfo)
        {
        }

        public GetContactsByUserCodeQueryParametersDataContract QueryParameters { get; set; }
    }

    public class GetContactsByUserCodeResponseMessage : ResponseMessage<UserDataContract>
    {
    }

    public class CommonServiceClient : IDisposable
    {
        public void CUDExternalIntegrationIdentifier(CUDExternalIntegrationIdentifierRequestMessage requestMessage)
        {
            MarketplaceStore.Saved.AddRange(requestMessage.EntitiesToCreate);
        }

        public void CUDExternalIntegrationMessage(CUDExternalIntegrationMessageRequestMessage requestMessage)
        {
            MarketplaceStore.Saved.AddRange(requestMessage.EntitiesToCreate);
        }

        public GetContactsByUserCodeResponseMessage GetContactsByUserCode(GetContactsByUserCodeRequestMessage requestMessage)
        {
            return new GetContactsByUserCodeResponseMessage()
            {
                QueryResult = MarketplaceStore.Select<UserDataContract>("User").FirstOrDefault(user => user.Code == requestMessage.QueryParameters.UserCode)
            };
        }

        public void Dispose()
        {
        }
    }
}
