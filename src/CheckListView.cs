using System.Linq;
using System.Windows.Forms;

namespace Intel.Network
{
    /// <summary>
    /// A list with a check box on each row, whose selected rows are removed once the user
    /// answers Yes to RemoveMessage.
    /// </summary>
    public class CheckListView : ListView
    {
        public string RemoveMessage { get; set; }
        public string RemoveCaption { get; set; }

        public CheckListView()
        {
            CheckBoxes = true;
            View = View.Details;
            FullRowSelect = true;
        }

        public void RemoveSelectedItems()
        {
            if (SelectedItems.Count == 0 ||
                MessageBox.Show(this, RemoveMessage, RemoveCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            foreach (ListViewItem item in SelectedItems.Cast<ListViewItem>().ToList())
            {
                Items.Remove(item);
            }
        }
    }
}
