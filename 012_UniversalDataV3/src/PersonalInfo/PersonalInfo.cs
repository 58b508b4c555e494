/*
 * Fills two plain records, the measured user and the measurement supervisor, from text items in an
 * info group of a patient value or a device value. Each From* method looks up its group first.
 * When the owner or the group is missing it returns without touching any field, so the earlier
 * contents stay; call Clear first to start empty. Both records read their items through
 * UserInfo.Text, which turns any absent or non-text item into an empty string.
 */
using UniversalDataV3.Constants;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;

namespace UniversalDataV3.PersonalInfo
{
    /// <summary>
    /// The measured user, taken from the patient's Basic info group.
    /// </summary>
    public class UserInfo
    {
        public string NameFirst = string.Empty;
        public string NameLast = string.Empty;
        public string Ident = string.Empty;
        public string Note = string.Empty;

        public void Clear()
        {
            NameFirst = NameLast = Ident = Note = string.Empty;
        }

        public void FromPatientInfo(DataValueInfoPatient patient)
        {
            // A null patient and a patient without the Basic group both give null here, and the
            // method then keeps whatever the fields held.
            InfoGroup basic = patient == null ? null : patient.InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
            if (basic == null) return;
            NameFirst = Opravy.GetNameFirst(basic) ?? string.Empty;
            NameLast = Opravy.GetNameLast(basic) ?? string.Empty;
            Ident = Text(basic, ConstantItems.Patient.InfoGroups.BasicItems.Ident);
            Note = Text(basic, ConstantItems.Patient.InfoGroups.BasicItems.Note);
        }

        /// <summary>
        /// Returns the item's text only when it is a DataValuePrimitiveString with a non-null
        /// value. A missing item, an item of another value class or a null value all give an empty
        /// string, so callers never get null.
        /// </summary>
        internal static string Text(InfoGroup infoGroup, string item)
        {
            DataValuePrimitiveString dataString = infoGroup.Items.Get(item) as DataValuePrimitiveString;
            return dataString == null || dataString.Value == null ? string.Empty : dataString.Value;
        }
    }

    /// <summary>
    /// The supervisor of a measurement, kept in the device's SupVisor info group; the *XML
    /// properties give the text written back into that group.
    /// </summary>
    public class SupVisionInfo
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Contact { get; set; }

        public SupVisionInfo()
        {
            Clear();
        }

        public string NameXML { get { return Name ?? string.Empty; } }
        public string AddressXML { get { return Address ?? string.Empty; } }
        public string ContactXML { get { return Contact ?? string.Empty; } }

        public void Clear()
        {
            Name = Address = Contact = string.Empty;
        }

        public void FromDeviceInfo(DataValueInfoDevice device)
        {
            // Same lookup as for the patient: a null device or one without the SupVisor group
            // leaves Name, Address and Contact unchanged.
            InfoGroup supVisor = device == null ? null : device.InfoGroups.Get(ConstantItems.Device.InfoGroups.Names.SupVisor);
            if (supVisor == null) return;
            Name = UserInfo.Text(supVisor, ConstantItems.Device.InfoGroups.SupVisorDataNames.Name);
            Address = UserInfo.Text(supVisor, ConstantItems.Device.InfoGroups.SupVisorDataNames.Address);
            Contact = UserInfo.Text(supVisor, ConstantItems.Device.InfoGroups.SupVisorDataNames.Contact);
        }
    }
}
