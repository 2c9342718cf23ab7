// Stand-in for the Telematic Register, a public administration's SOAP registry office: it hosts the agent's own
// contract TR.TelematicRegisterFacadeSoap on Mono's WCF at a localhost URL, registers each request as a numbered,
// stamped entry and answers with the entity and unit that the request was addressed to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

using Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR;
using NextWay.Entities.Marketplace;
using NextWay.Services.Marketplace.Contracts.Vortalconnect;

namespace TelematicRegister
{
    public class TelematicRegisterService : TelematicRegisterFacadeSoap
    {
        public static readonly List<TelematicRegisterRequest> Entries = new List<TelematicRegisterRequest>();

        public TelematicRegisterResponse TelematicRegisterAction(TelematicRegisterRequest requestMessage)
        {
            TelematicRegisterResponseOrigin origin = new TelematicRegisterResponseOrigin();
            DateTime now = DateTime.Now;
            lock (Entries)
            {
                Entries.Add(requestMessage);
                origin.Numero_Registro_Entrada = now.Year + "/" + Entries.Count.ToString("D6");
            }
            origin.Codigo_Entidad_Registral_Origen = requestMessage.De_Destino.Codigo_Entidad_Registral_Destino;
            origin.Decodificacion_Entidad_Registral_Origen = requestMessage.De_Destino.Decodificacion_Entidad_Registral_Destino;
            origin.Codigo_Unidad_Tramitacion_Origen = requestMessage.De_Destino.Codigo_Unidad_Tramitacion_Destino;
            origin.Decodificacion_Unidad_Tramitacion_Origen = requestMessage.De_Destino.Decodificacion_Unidad_Tramitacion_Destino;
            origin.Fecha_Hora_Entrada = now.ToString("yyyyMMddHHmmss");
            origin.Timestamp_Entrada = now.ToString("o");

            Console.WriteLine("Entry {0} at {1}: to {2}/{3}, from {4} {5}, represented by {6}, subject \"{7}\"",
                origin.Numero_Registro_Entrada, origin.Timestamp_Entrada,
                origin.Codigo_Entidad_Registral_Origen, origin.Codigo_Unidad_Tramitacion_Origen,
                requestMessage.De_Interesado.De_Contacto.Documento_Identificacion, requestMessage.De_Interesado.De_Contacto.Razon_Social,
                requestMessage.De_Interesado.De_Representante.Razon_Social, requestMessage.De_Asunto.Resumen);

            return new TelematicRegisterResponse() { De_Origen_o_Remitente = origin };
        }
    }

    public class Program
    {
        public static string DefaultUrl
        {
            get { return MarketplaceStore.Select<TelematicRegisterConfigDataContract>("RegisterConfig").First().EndpointURL; }
        }

        public static ServiceHost Start(string url)
        {
            ServiceHost host = new ServiceHost(typeof(TelematicRegisterService), new Uri(url));
            host.AddServiceEndpoint(typeof(TelematicRegisterFacadeSoap), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            ServiceHost host = Start(args.Length > 0 ? args[0] : DefaultUrl);
            Console.WriteLine("Telematic Register serving at " + host.BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
