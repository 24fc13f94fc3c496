/*
 * Wraps WPF ComboBox handling so that every item is a ComboBoxItem that pairs a hidden value with
 * display text. BindTableToDDL fills a box from two DataTable columns. SetItemValue, GetItem and
 * RemoveItem then find entries by that value or by index. The lookups cast every item to
 * ComboBoxItem, so the box must hold only items added this way.
 */
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace SSDWidget
{
    public class ComboBoxItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        /// <param name="text"></param>
        public ComboBoxItem(string value, string text)
        {
            Value = value;
            Text = text;
        }

        #region Property

        /// <summary>
        /// Get ComboBox item's value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Get ComboBox item's text
        /// </summary>
        public string Text { get; set; }

        #endregion Property

        /// <summary>
        /// Override ToString()
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The ComboBox shows each item's ToString() output, so Text becomes the visible label
            // and Value stays hidden.
            return Text;
        }
    }
    public class ComboUtil
    {
        /// <summary>
        /// Set item's value
        /// </summary>
        /// <param name="cbo"></param>
        /// <param name="value"></param>
        public static void SetItemValue(ComboBox cbo, string value)
        {
            // Look up item by value
            var item = cbo.Items.Cast<ComboBoxItem>().SingleOrDefault(i => i.Value.Equals(value));

            // SingleOrDefault throws InvalidOperationException if two items share a value, so
            // values must be unique. A value that is not found gives null.
            if (item != null)
            {
                cbo.SelectedIndex = cbo.Items.IndexOf(item);
            }
            else
            {
                // An unknown value clears the selection instead of keeping the previous one.
                cbo.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Get item's value
        /// </summary>
        /// <param name="cbo"></param>
        /// <returns></returns>
        public static ComboBoxItem GetItem(ComboBox cbo)
        {
            // With nothing selected the caller gets an empty item rather than null, so .Value can
            // be read directly as "".
            ComboBoxItem item = new ComboBoxItem("", "");

            if (cbo.SelectedIndex > -1)
            {
                item = cbo.Items[cbo.SelectedIndex] as ComboBoxItem;
            }

            return item;
        }

        /// <summary>
        /// Get item's value
        /// </summary>
        /// <param name="cbo"></param>
        /// <returns></returns>
        public static ComboBoxItem GetItem(ComboBox cbo, int index)
        {
            ComboBoxItem item = null;

            // A negative index yields null, unlike the other overload.
            if (index > -1)
            {
                item = cbo.Items[index] as ComboBoxItem;
            }

            return item;
        }

        /// <summary>
        /// Remove item by value
        /// </summary>
        /// <param name="cbo"></param>
        /// <param name="value"></param>
        public static void RemoveItem(ComboBox cbo, string value)
        {
            // Look up item by value
            var item = cbo.Items.Cast<ComboBoxItem>().SingleOrDefault(i => i.Value.Equals(value));

            cbo.Items.Remove(item);
        }

        /// <summary>
        /// Rebuilds the list from scratch. Example: three rows with addEmpty true give four items,
        /// and the blank item at index 0 is selected. With addEmpty false the first row is selected
        /// instead. An empty table with addEmpty false leaves SelectedIndex at -1.
        /// </summary>
        public static void BindTableToDDL(ComboBox cbo, DataTable dt, string valueColumn, string textColumn, bool addEmpty)
        {
            cbo.Items.Clear();
            if (addEmpty)
            {
                cbo.Items.Add(new ComboBoxItem("", ""));
            }

            foreach (DataRow row in dt.Rows)
            {
                // ToString() turns DBNull cells into empty strings, so bound items never carry a
                // null Value into the Equals lookups.
                cbo.Items.Add(new ComboBoxItem(row[valueColumn].ToString(), row[textColumn].ToString()));
            }

            if (cbo.Items.Count > 0)
            {
                cbo.SelectedIndex = 0;
            }
        }

    }
}
