/*
 * Mirrors one list into any number of ComboBoxes: Add and Remove change the list, then clear and
 * refill every registered box from it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvtaDor.Collections {
	/// <summary>
	/// To presentation values of list in ComboBox
	/// </summary>
	public class ListAddRemove<T> {
		private List<T> values = null;
		private List<ComboBox> comboBoxs = new List<ComboBox>();

		/// <summary>
		/// Referece of list
		/// </summary>
		/// <param name="valuesTemp"></param>
		public void ReferenceToList(List<T> valuesTemp) {
			values = valuesTemp;
		}

		public void ReferenceToComboBox(ComboBox comboBox) {
			comboBoxs.Add(comboBox);
			// ReferenceToList must be called first, because values starts null and refilling
			// enumerates it.
			ToComboBox();
		}

		private void ToComboBox() {
			foreach (ComboBox comboBox in comboBoxs) {
				comboBox.Items.Clear();
				foreach (T tmpValue in values) {
					comboBox.Items.Add(tmpValue);
				}
			}
		}

		public void Add(T value) {
			values.Add(value);
			ToComboBox();
		}

		public void Remove(T value) {
			// Only the first equal item is removed; if none matches the list is unchanged, but the
			// boxes are still refilled.
			values.Remove(value);
			ToComboBox();
		}
		
	}
}
