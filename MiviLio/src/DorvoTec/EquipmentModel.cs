using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using ValleDex;

namespace DorvoTec
{
    /// <summary>
    /// The model text of a piece of equipment (size, rating), written by the sizing forms.
    /// </summary>
    [Serializable()]
    public class EquipmentModel : ICloneable
    {
        private string model = "";
        private string modelType = "";

        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// The type of the model; the description adds it after the model when the two differ.
        /// </summary>
        public string ModelType
        {
            get { return modelType; }
            set { modelType = value; }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return model;
        }
    }
}
