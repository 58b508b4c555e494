/*
 * Presents a runtime list of named values to a property grid as if they were properties of one
 * object. CustomClass is the object handed to the grid: as a CollectionBase it holds
 * CustomPropertyBase entries, and as an ICustomTypeDescriptor it answers the attribute overload of
 * GetProperties with one CustomPropertyDescriptor per entry. Each descriptor keeps the entry
 * object itself, so grid reads and edits go straight to that entry's Value. The owning code reads
 * those values back together with each entry's dataValueExtBase link.
 */
using System;

using System.ComponentModel;

using UniversalDataV3.Values;
using UniversalDataV3.Constants;

using System.Windows.Forms;  //v fomu Dialogs
using EvtaDor.DialogsWPF;
using UniversalStorageV3.Viewer;

namespace ZentaLix
{
    /// <summary>
    /// The ICustomTypeDescriptor members other than GetProperties(Attribute[]) and GetPropertyOwner
    /// delegate to TypeDescriptor with noCustomTypeDesc true, which returns the class's own
    /// metadata without calling back into this implementation.
    /// </summary>
    public class CustomClass : System.Collections.CollectionBase, ICustomTypeDescriptor
    {
        #region new
        // Add a CustomProperty to the ArrayList 
        public void Add(CustomPropertyBase Value)
        {
            this.List.Add(Value);
        }

        //Remove the property specified by Name
        public void Remove(string Name)
        {
            // Removes only the first entry with the given name; returning right after the removal
            // also leaves the loop before the enumerated list has changed.
            foreach (CustomPropertyBase prop in this.List)
            {
                if (prop.Name == Name)
                {
                    this.List.Remove(prop);
                    return;
                }
            }
        }

        public CustomPropertyBase this[int index]
        {
            get { return (CustomPropertyBase)this.List[index]; }
            set { this.List[index] = value; }
        }

        #region ICustomTypeDescriptor Members

        public String GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Descriptors are rebuilt on each call from the current entries in list order, so entries
        /// added or removed show up on the grid's next refresh; the attributes are passed to every
        /// descriptor unchanged.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Create a new collection object PropertyDescriptorCollection
            PropertyDescriptor[] props = new PropertyDescriptor[this.Count];
            for (int i = 0; i < this.Count; i++)
            {
                CustomPropertyBase prop = this[i];
                props[i] = new CustomPropertyDescriptor(ref prop, attributes);
            }
            
            return new PropertyDescriptorCollection(props);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // This overload returns the class's declared properties, not the entries.
            return TypeDescriptor.GetProperties(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The grid passes this back as the component argument of GetValue and SetValue, which
            // ignore it and use their own entry.
            return this;
        }
        #endregion

        #endregion
    }

    // two classes needed to implement custom data in a property grid

    // custom property class to hold information on the property

    public class CustomPropertyBase
    {
        protected string sCategory = String.Empty;

        protected string sName = String.Empty;
        protected bool bReadOnly = false;
        protected bool bVisible = true;

        protected object objValue = null;

        /// <summary>
        /// Link back to the data value this entry was made from; it is not shown in the grid.
        /// </summary>
        public DataValueExtBase dataValueExtBase = null;
        
        public CustomPropertyBase() { }
        
        public CustomPropertyBase(string sCategory, string sName, object value, bool bReadOnly, bool bVisible)
        {
            this.sCategory = sCategory;
            
            this.sName = sName;
            this.objValue = value;
            this.bReadOnly = bReadOnly;
            this.bVisible = bVisible;
        }

        public string Category
        {
            get
            {
                return sCategory;
            }
        }
        public bool ReadOnly
        {
            get
            {
                return bReadOnly;
            }
        }
        public string Name
        {
            get { return sName; }
        }
        public bool Visible
        {
            get
            {
                return bVisible;
            }
        }

        public object Value
        {
            get { return objValue; }
            set { objValue = value; }
        }

    }

    public class CustomProperty : CustomPropertyBase
    {
        public CustomProperty(string sCategory, string sName, object value, bool bReadOnly, bool bVisible) : base(sCategory, sName, value, bReadOnly, bVisible)
        {}
    }

    // ----------------------------------    
    //
    // This is the magic class that dynamically generates a propery
    //
    // ----------------------------------
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        private CustomPropertyBase m_Property;

        //-------------------------------------
        public CustomPropertyDescriptor(ref CustomPropertyBase myProperty, Attribute[] attrs)
            : base(myProperty.Name, attrs)
        {
            // The descriptor stores the same entry object it was given, so values are shared
            // rather than copied.
            m_Property = myProperty;
        }
        //-------------------------------------
        public override bool CanResetValue(object component)
        {
            // No reset is offered, and ResetValue does nothing.
            return false;
        }
        //-------------------------------------
        public override Type ComponentType
        {
            get
            {
                return null;
            }
        }
        //-------------------------------------
        public override object GetValue(object component)
        {
            return m_Property.Value;
        }
        //-------------------------------------
        public override string Description
        {
            get
            {
                // The description under the grid is the entry name after a fixed prefix.
                return "Popis: " + m_Property.Name;
            }
        }
        //-------------------------------------
        public override string Category
        {
            get
            {
                return m_Property.Category;
            }
        }
        //-------------------------------------
        public override string DisplayName
        {
            get
            {
                return m_Property.Name;
            }
        }
        //-------------------------------------
        public override bool IsReadOnly
        {
            get
            {
                return m_Property.ReadOnly;
            }
        }
        //-------------------------------------
        public override void ResetValue(object component)
        {
        }
        //-------------------------------------
        public override bool ShouldSerializeValue(object component)
        {
            // Returning false keeps the grid from rendering values in bold as modified.
            return false;
        }
        //-------------------------------------
        public override void SetValue(object component, object value)
        {
            // Edits land in the shared entry object, which is what DlgItemsForm reads when OK is
            // pressed.
            m_Property.Value = value;
        }
        //-------------------------------------
        public override Type PropertyType
        {
            get
            {
                // The editor type follows the runtime type of the current value, so the entry
                // needs a non-null Value; a string value gives a text box.
                return m_Property.Value.GetType();
            }
        }


    }

}
