/*
 * Exposes one named device's boolean visibility on a RenderVisibility object as a property named
 * after that device. Reset and serialization both depend on whether the device is at its default,
 * and every write or reset raises ValueChanged so listeners refresh.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// PropertyDescriptor exposing the render visibility of a single device.
    /// </summary>
    internal class DevicePropertyDescriptor : PropertyDescriptor
    {
        private string device;
        /// <summary>
        /// The device name is used as the property name, with no attributes.
        /// </summary>
        public DevicePropertyDescriptor(string device) : base(device, null) { this.device = device; }

        public override bool CanResetValue(object component) { 
            // Reset is offered only when the device differs from its default. ShouldSerializeValue
            // uses the same test, so only non-default values are persisted.
            return !(component as RenderVisibility).IsDefault(device);
        }

        public override object GetValue(object component) { 
            return ((RenderVisibility)component)[device]; 
        }

        public override void ResetValue(object component) {
            ((RenderVisibility)component).ResetDefault(device);
            OnValueChanged(component, EventArgs.Empty);
        }

        public override void SetValue(object component, object newValue) {
            ((RenderVisibility)component)[device] = (bool)newValue;
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool ShouldSerializeValue(object component) { 
            return !(component as RenderVisibility).IsDefault(device);
        }

        [Description("The type of component that can use this descriptor.")]
        public override Type ComponentType { get { return typeof(RenderVisibility); } }

        [Description("The description for the descriptor.")]
        public override string Description { get { return "Render visibility for the " + device + " device."; } }

        [Description("The is-read-only flag for the property for this descriptor.")]
        public override bool IsReadOnly { get { return false; } }

        [Description("The type for the property for this descriptor.")]
        public override Type PropertyType { get { return typeof(bool); } }
    }
}
