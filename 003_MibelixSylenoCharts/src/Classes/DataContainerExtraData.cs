/*
 * Keeps a list of key/value string pairs under the ExtraData diagram type, separate from the
 * inherited year list.
 */
using System.Collections.Generic;
using Mibelix.Syleno.Charts.Interfaces;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// Extern_ExtraData.
    /// Container für einfache Key/Value Structur.
    /// Wir fügen diese Klasse hinzu wegen
    /// der Abwärtskompatibilität.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerExtraData : DataContainerBase, IDataContainerExtraData

    {
        /// <summary>
        /// Items appear in the order they were added. Duplicate keys are kept, since nothing checks
        /// for them.
        /// </summary>
        private List<DataItemExtra> _lst = new List<DataItemExtra>();
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataContainerExtraData()
            :
            base("ExtraData", EnumDiagrammType.Extern_ExtraData)
        {

        }


        /// <summary>
        /// Create a new Element.
        /// </summary>
        public DataItemExtra createExtraData()
        {
            // Only creates the item. It is not in the list until addExtraData is called.
            return new DataItemExtra();
        }

        /// <summary>
        /// Insert an element.
        /// </summary>
        public void addExtraData(DataItemExtra obj)
        {
            _lst.Add(obj);
        }

        /// <summary>
        /// List of elements.
        /// </summary>
        public List<DataItemExtra> getList()
        {
            // Returns the live list and hides the base getList, so changes a caller makes show up
            // in the container.
            return _lst;
        }
    }
}
