// Stand-in for NextWay's marketplace entities and the database behind their ORM: a small in-memory marketplace,
// loaded once from marketplace.xml beside the program, where each Repository looks its entity up by its key
// and what the services create or persist is kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using NextWay.Entities.Marketplace.References;

namespace NextWay.Entities.Marketplace
{
    public static class MarketplaceStore
    {
        private static readonly XElement Data = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "marketplace.xml"));

        public static readonly List<object> Saved = new List<object>();

        public static IEnumerable<T> Select<T>(string elementName)
        {
            return Data.Elements(elementName).Select(element => (T)Read(typeof(T), element));
        }

        private static object Read(Type type, XElement element)
        {
            object entity = Activator.CreateInstance(type);
            foreach (XAttribute attribute in element.Attributes())
            {
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                if (property != null)
                {
                    property.SetValue(entity, property.PropertyType.IsEnum
                        ? Enum.Parse(property.PropertyType, attribute.Value)
                        : Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
                }
            }
            foreach (XElement child in element.Elements())
            {
                PropertyInfo property = type.GetProperty(child.Name.LocalName);
                property.SetValue(entity, Read(property.PropertyType, child));
            }
            return entity;
        }
    }
}

namespace NextWay.Entities.Marketplace.Tendering
{
    public class ProcedureReply
    {
        public static readonly ProcedureReplyRepository Repository = new ProcedureReplyRepository();

        public string UniqueIdentifier { get; set; }
        public string RequestUniqueIdentifier { get; set; }
        public string OwnerCompanyCode { get; set; }
        public string PPI { get; set; }
        public string Reference { get; set; }
    }

    public class ProcedureReplyRepository
    {
        public ProcedureReply GetProcedureReplyByUniqueIdentifierWithNoLock(string uniqueIdentifier)
        {
            return MarketplaceStore.Select<ProcedureReply>("Reply").FirstOrDefault(reply => reply.UniqueIdentifier == uniqueIdentifier);
        }
    }

    public class ProcedureRequest
    {
        public static readonly ProcedureRequestRepository Repository = new ProcedureRequestRepository();

        public string UniqueIdentifier { get; set; }
        public string PPI { get; set; }
        public Party OriginatorParty { get; set; }
    }

    public class Party
    {
        public string CompanyCode { get; set; }
        public CompanyRef Owner { get; set; }
    }

    public class ProcedureRequestRepository
    {
        public ProcedureRequest GetProcedureRequestByUniqueIdentifierWithNoLock(string uniqueIdentifier)
        {
            return MarketplaceStore.Select<ProcedureRequest>("Request").FirstOrDefault(request => request.UniqueIdentifier == uniqueIdentifier);
        }
    }
}

namespace NextWay.Entities.Marketplace.ProcedureProfile
{
    public class ProcedureProfileInstance
    {
        public static readonly ProcedureProfileInstanceRepository Repository = new ProcedureProfileInstanceRepository();

        public string UniqueIdentifier { get; set; }
        public string CatalogName { get; set; }
    }

    public class ProcedureProfileInstanceRepository
    {
        public ProcedureProfileInstance GetProcedureProfileInstanceByUniqueIdentifier(string uniqueIdentifier)
        {
            return MarketplaceStore.Select<ProcedureProfileInstance>("Profile").FirstOrDefault(profile => profile.UniqueIdentifier == uniqueIdentifier);
        }
    }
}

namespace NextWay.Entities.Marketplace.References
{
    public class CompanyRef
    {
        public static readonly CompanyRefRepository Repository = new CompanyRefRepository();

        public string Code { get; set; }
        public string Name { get; set; }
        public string VAT { get; set; }
        public string CountryOriginCode { get; set; }
    }

    public class CompanyRefRepository
    {
        public CompanyRef GetCompanyRefByCode(string code)
        {
            return MarketplaceStore.Select<CompanyRef>("Company").FirstOrDefault(company => company.Code == code);
        }
    }

    public class UserRef
    {
        public static readonly UserRefRepository Repository = new UserRefRepository();

        public string Code { get; set; }
    }

    public class UserRefRepository
    {
        public UserRef GetUserRefByCode(string code)
        {
            return MarketplaceStore.Select<UserRef>("User").FirstOrDefault(user => user.Code == code);
        }
    }
}
