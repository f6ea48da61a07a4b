/*
 * Keeps data containers in insertion order and finds them by diagram type. Every lookup is a
 * linear scan that returns the first match or null. Fremdmittel containers, which can occur more
 * than once, are also found by ID or by their position among containers of the same kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Mibelix.Syleno.Charts.Enums;


namespace Mibelix.Syleno.Charts.Classes
{
    internal class DataContainerCollection : IEnumerable
    {
        List<DataContainerBase> _lst = new List<DataContainerBase>();

        public void add(DataContainerBase value)
        {
            _lst.Add(value);
        }

        /// <summary>
        /// Returns only the earliest added container of the type, so a second container of the same
        /// type is reachable only through the ID or position overloads.
        /// </summary>
        public DataContainerBase get(EnumDiagrammType type)
        {
            foreach (DataContainerBase dataContainer in _lst)
            {
                if (dataContainer.type.Equals(type))
                {
                    return dataContainer;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the type first and compares the ID only on DataContainerFremdmittel or
        /// DataContainerFremdmittelRiester instances. Containers of other classes never match, even
        /// when their type agrees.
        /// </summary>
        public DataContainerBase get(EnumDiagrammType type, Guid id)
        {
            foreach (DataContainerBase dataContainer in _lst)
            {
                if (dataContainer.type.Equals(type))
                {
                    if (dataContainer is DataContainerFremdmittel)
                    {
                        if (((DataContainerFremdmittel)dataContainer).ID.Equals(id))
                        {
                            return dataContainer;
                        }
                    }
                    else if (dataContainer is DataContainerFremdmittelRiester)
                    {
                        if (((DataContainerFremdmittelRiester)dataContainer).ID.Equals(id))
                        {
                            return dataContainer;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// pos is 1-based because the counter is raised before the comparison. pos 1 returns the
        /// first matching container, and pos 0 or a value above their count returns null.
        /// </summary>
        public DataContainerBase getFremdmittel(int pos)
        {
            int positionCounter = 0;

            for (int i = 0; i < _lst.Count; i++)
            {
                DataContainerBase dataContainer = _lst[i];

                // Both the type and the class must match before a container is counted, so other
                // containers do not shift the positions.
                if (dataContainer.type.Equals(EnumDiagrammType.Fremdmittel))
                {
                    if (dataContainer is DataContainerFremdmittel)
                    {
                        //nur gültiger container (Fremdmitteltyp)
                        positionCounter++;

                        if (positionCounter == pos)
                        {
                            return dataContainer;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same 1-based counting as getFremdmittel, applied to FremdmittelRiester containers of the
        /// matching class.
        /// </summary>
        public DataContainerBase getFremdmittelRiester(int pos)
        {
            int positionCounter = 0;

            for (int i = 0; i < _lst.Count; i++)
            {
                DataContainerBase dataContainer = _lst[i];

                if (dataContainer.type.Equals(EnumDiagrammType.FremdmittelRiester))
                {
                    if (dataContainer is DataContainerFremdmittelRiester)
                    {
                        //nur gültiger container (Fremdmitteltyp)
                        positionCounter++;

                        if (positionCounter == pos)
                        {
                            return dataContainer;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Implemented explicitly, so foreach over the collection yields the containers as object
        /// in list order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _lst.GetEnumerator();
        }

        public bool Contains(EnumDiagrammType type)
        {
            foreach (DataContainerBase dataContainer in _lst)
            {
                if (dataContainer.type == type)
                {
                    return true;
                }
            }
            return false;
        }


    }
}
