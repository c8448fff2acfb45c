// Stand-in for the maker's FormEx: a plain Form with the property that the forms set.
namespace WinaeroControls
{
    using System.Windows.Forms;

    public class FormEx : Form
    {
        public string TranslatorID { get; set; }
    }
}
