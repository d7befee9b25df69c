using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// One series of x and y values of a result chart (heap leach profiles and histories).
    /// </summary>
    [Serializable()]
    public class XYDataset
    {
        private string name = "";
        private List<double> x = new List<double>();
        private List<double> y = new List<double>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<double> X
        {
            get { return x; }
            set { x = value; }
        }

        public List<double> Y
        {
            get { return y; }
            set { y = value; }
        }
    }
}
