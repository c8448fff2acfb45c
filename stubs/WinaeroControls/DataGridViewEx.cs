// Stand-in for the maker's DataGridViewEx control: a plain DataGridView with the properties that the forms set.
namespace WinaeroControls
{
    using System.Windows.Forms;

    public class DataGridViewEx : DataGridView
    {
        public bool Translated { get; set; }

        public string TranslatorID { get; set; }
    }
}
