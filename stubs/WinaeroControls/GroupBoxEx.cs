// Stand-in for the maker's GroupBoxEx control: a plain GroupBox with the properties that the forms set.
namespace WinaeroControls
{
    using System.Windows.Forms;

    public class GroupBoxEx : GroupBox
    {
        public bool Translated { get; set; }

        public string TranslatorID { get; set; }
    }
}
