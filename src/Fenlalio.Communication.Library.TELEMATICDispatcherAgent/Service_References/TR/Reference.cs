namespace Fenlalio.Communication.Library.TELEMATICDispatcherAgent.TR {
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
