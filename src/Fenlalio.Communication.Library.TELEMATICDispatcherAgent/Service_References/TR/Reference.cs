namespace Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterRequest {
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterIControl De_Internos_Control { get; set; }
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterRequestDestination De_Destino { get; set; }
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterRequestInterested De_Interesado { get; set; }
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterRequestSubject De_Asunto { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterIControl {
        
        public string Evento_Publicacion { get; set; }
        
        public string Identificador_Intercambio { get; set; }
        
        public string Tipo_Registro { get; set; }
        
        public string Observaciones_Apunte { get; set; }
        
        public bool Indicador_Prueba { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterRequestDestination {
        
        public string Codigo_Entidad_Registral_Destino { get; set; }
        
        public string Decodificacion_Entidad_Registral_Destino { get; set; }
        
        public string Codigo_Unidad_Tramitacion_Destino { get; set; }
        
        public string Decodificacion_Unidad_Tramitacion_Destino { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterRequestInterested {
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterRequestContact De_Contacto { get; set; }
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterRequestContact De_Representante { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterRequestContact {
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.documentTypeIDEnum Tipo_Documento_Identificacion { get; set; }
        
        public string Documento_Identificacion { get; set; }
        
        public string Razon_Social { get; set; }
        
        public string Nombre { get; set; }
        
        public string Apellidos { get; set; }
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterRequestAddress Informacion_Adicional { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum documentTypeIDEnum {
        
        NIF,
        
        CIF,
        
        PassportId,
        
        otherPhysicalPersonId,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterRequestAddress {
        
        public string Pais { get; set; }
        
        public string Provincia { get; set; }
        
        public string Address { get; set; }
        
        public string CodigoPostal { get; set; }
        
        public string eMail { get; set; }
        
        public string Telefono { get; set; }
        
        public string Direccion_Electronica_Habilitada { get; set; }
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.communicationChannelPrefEnum Canal_Preferente_Comunicacion { get; set; }
        
        public string Observaciones { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum communicationChannelPrefEnum {
        
        electronicAddress,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterRequestSubject {
        
        public string Resumen { get; set; }
        
        public string Codigo_Asunto_Segun_Destino { get; set; }
        
        public string Referencia_Externa { get; set; }
        
        public string Numero_Expediente { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterResponse {
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterResponseOrigin De_Origen_o_Remitente { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class TelematicRegisterResponseOrigin {
        
        public string Codigo_Entidad_Registral_Origen { get; set; }
        
        public string Codigo_Unidad_Tramitacion_Origen { get; set; }
        
        public string Decodificacion_Entidad_Registral_Origen { get; set; }
        
        public string Decodificacion_Unidad_Tramitacion_Origen { get; set; }
        
        public string Fecha_Hora_Entrada { get; set; }
        
        public string Timestamp_Entrada { get; set; }
        
        public string Numero_Registro_Entrada { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TR.TelematicRegisterFacadeSoap")]
    public interface TelematicRegisterFacadeSoap {
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterResponse TelematicRegisterAction(Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterRequest requestMessage);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TelematicRegisterFacadeSoapClient : System.ServiceModel.ClientBase<Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterFacadeSoap>, Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterFacadeSoap {
        public TelematicRegisterFacadeSoapClient() {
        }
        
        public TelematicRegisterFacadeSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TelematicRegisterFacadeSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TelematicRegisterFacadeSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TelematicRegisterFacadeSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterResponse TelematicRegisterAction(Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR.TelematicRegisterRequest requestMessage) {
            return base.Channel.TelematicRegisterAction(requestMessage);
        }
    }
}
