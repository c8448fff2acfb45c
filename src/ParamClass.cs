namespace ThisPCTweaker
{
    /// <summary>
    /// A shell location chosen in FormCP, as the main window reads it.
    /// </summary>
    public class ParamClass
    {
        public ParamClass(string clsid, string name, string iconPath)
        {
            this.CLSID = clsid;
            this.Name = name;
            this.IconPath = iconPath;
        }

        public string CLSID { get; private set; }

        public string Name { get; private set; }

        public string IconPath { get; private set; }
    }
}
