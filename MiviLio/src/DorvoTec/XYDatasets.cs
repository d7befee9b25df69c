using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// Several series of one chart, for example one profile per time.
    /// </summary>
    [Serializable()]
    public class XYDatasets
    {
        private string name = "";
        private List<XYDataset> datasets = new List<XYDataset>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<XYDataset> Datasets
        {
            get { return datasets; }
            set { datasets = value; }
        }
    }
}
