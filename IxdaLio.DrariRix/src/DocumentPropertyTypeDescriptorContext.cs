/*
 * Supplies an ITypeDescriptorContext for editing one property of a DiagramTemplateProperties
 * object. Instance returns that object. Services are requested from it through its
 * IServiceProvider implementation, and change notifications go to whichever
 * IComponentChangeService it returns.
 */
namespace IxdaLio.DrariRix {

    [System.ComponentModel.Description("Document Property Type Descriptor Context class.")]
    class DocumentPropertyTypeDescriptorContext : System.ComponentModel.ITypeDescriptorContext {

        [System.ComponentModel.Description("The properties editor for this context.")]
        private DiagramTemplateProperties designer;

        [System.ComponentModel.Description("The property descriptor for this context.")]
        private System.ComponentModel.PropertyDescriptor propertyDescriptor;

        [System.ComponentModel.Description("Constructor.")]
        public DocumentPropertyTypeDescriptorContext(DiagramTemplateProperties designer, System.ComponentModel.PropertyDescriptor propertyDescriptor){
            this.designer = designer;
            this.propertyDescriptor = propertyDescriptor;
        }

        [System.ComponentModel.Description("Gets the service for the given service type.")]
        public object GetService(System.Type serviceType){
            // The designer must implement IServiceProvider, or the explicit cast throws
            // InvalidCastException.
            return ((System.IServiceProvider)this.designer).GetService(serviceType);
        }

        [System.ComponentModel.Description("Handles the ComponentChanged event.")]
        void System.ComponentModel.ITypeDescriptorContext.OnComponentChanged() {
		    // With no change service the notification is skipped. Old and new values are passed as
		    // null.
		    if (ComponentChangeService != null){
                ComponentChangeService.OnComponentChanged(Instance, PropertyDescriptor, null, null);
            }
	    }

        [System.ComponentModel.Description("Handles the ComponentChanging event.")]
        bool System.ComponentModel.ITypeDescriptorContext.OnComponentChanging() {
			// Returns false only for the shared CheckoutException.Canceled instance, which tells
			// the caller to abandon the edit. Any other checkout failure propagates, and with no
			// service the change is allowed.
			if (ComponentChangeService != null){
				try {
                    ComponentChangeService.OnComponentChanging(Instance, PropertyDescriptor);
				}
				catch (System.ComponentModel.Design.CheckoutException ex) {
			        if (ex == System.ComponentModel.Design.CheckoutException.Canceled) {
                        return false;
                    }
                    throw ex;
				}
			}
            return true;
        }

        [System.ComponentModel.Description("The component change service for this context.")]
        private System.ComponentModel.Design.IComponentChangeService ComponentChangeService {
            get{
                // The service is looked up again on each access, so the context never caches it.
                return (System.ComponentModel.Design.IComponentChangeService)this.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
			}
        }

        [System.ComponentModel.Description("The instance for this context.")]
        public object Instance {
            get{
                return this.designer; 
			}
        }

        [System.ComponentModel.Description("The property descriptor for this context.")]
        public System.ComponentModel.PropertyDescriptor PropertyDescriptor {
            get{
                return this.propertyDescriptor;
			}
        }

        [System.ComponentModel.Description("The container for this context.")]
        System.ComponentModel.IContainer System.ComponentModel.ITypeDescriptorContext.Container {
            get{
                return null;
			}
        }
    }
}
