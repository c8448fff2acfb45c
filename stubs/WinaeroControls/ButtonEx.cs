// Stand-in for the maker's ButtonEx control: a plain Button with the properties that the forms set.
namespace WinaeroControls
{
    using System.Windows.Forms;

    public class ButtonEx : Button
    {
        public bool Translated { get; set; }

        public string TranslatorID { get; set; }
    }
}
