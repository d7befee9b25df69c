/*
 * Design-time string converter that offers the column names of a generator's data source as a
 * fixed drop-down list. Each subclass passes the name of the property that holds the data source.
 * GetStandardValues reads that property by reflection, resolves a string value to a container
 * component by name, and collects column names from DiagramGeneratorBase.GetDataSourceMembers.
 */
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix.Design
{
    public abstract class DiagramGeneratorDataSourceMemberConverter : StringConverter
    {
        private string dataSourcePropertyName;

        /// <summary>
        /// Private, so every subclass has to pass a property name through the protected
        /// constructor.
        /// </summary>
        private DiagramGeneratorDataSourceMemberConverter()
        {
        }

        protected DiagramGeneratorDataSourceMemberConverter(string dataSourcePropertyName)
        {
            this.dataSourcePropertyName = dataSourcePropertyName;
        }

        /// <summary>
        /// Returns an empty list unless the instance is an IDiagramGenerator that has the named
        /// property. When that property gives null, or a name that matches no component, it falls
        /// back to a property with "ID" appended. For example, DataSourceNodes falls back to
        /// DataSourceNodesID, whose string value is looked up in the container.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList array = new ArrayList();

            if (context != null && context.Instance != null && 
                context.Instance is IDiagramGenerator)
            {
                // Grab the data source property.
                PropertyInfo property =
                    context.Instance.GetType().GetProperty(dataSourcePropertyName);

                if (property != null)
                {
                    // Get its value.
                    object dataSource = property.GetValue(context.Instance, new object[0]);
                    // A string value is treated as a component name and replaced by that
                    // component. Without a container it stays a string.
                    if (dataSource is string && context.Container != null)
                        dataSource = context.Container.Components[(string)dataSource];

                    if (dataSource != null)
                    {
                        // Grab the data source members.
                        foreach (DataColumn column in DiagramGeneratorBase.GetDataSourceMembers(dataSource))
                            array.Add(column.ColumnName);
                    }
                    else
                    {
                        // Try to get an ID property, and if it returns a type from the container,
                        // then query for data source members from there.
                        property =
                            context.Instance.GetType().GetProperty(dataSourcePropertyName + "ID");

                        if (property != null)
                        {
                            object dataSourceID = property.GetValue(context.Instance, new object[0]);
                            if (dataSourceID is string && context.Container != null)
                                dataSource = context.Container.Components[(string)dataSourceID];

                            if (dataSource != null)
                            {
                                // Grab the data source members.
                                foreach (DataColumn column in DiagramGeneratorBase.GetDataSourceMembers(dataSource))
                                    array.Add(column.ColumnName);
                            }
                        }
                    }
                }
            }

            return new StandardValuesCollection(array);
        }

        /// <summary>
        /// Exclusive, so the grid allows only the listed column names and no typed-in text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
