namespace ThisPCTweaker.Tests
{
    using System.Drawing;
    using Xunit;

    public class Form1Tests : IClassFixture<ShellFolderKeys>
    {
        private readonly ShellFolderKeys keys;

        public Form1Tests(ShellFolderKeys keys)
        {
            this.keys = keys;
            new Form1().Dispose();
        }

        [Fact]
        public void Form1ListsShellFoldersFromTheRegistry()
        {
            Assert.Equal("Star*Folder", ShellFolderKeys.Row(this.keys.Star)["dcName"]);
            Assert.Equal("/missing/icons.dll,-3", ShellFolderKeys.Row(this.keys.Star)["dcIconPath"]);
            Assert.IsAssignableFrom<Image>(ShellFolderKeys.Row(this.keys.Star)["dcIcon"]);
            Assert.Equal(this.keys.Nameless, ShellFolderKeys.Row(this.keys.Nameless)["dcName"]);
            Assert.Equal("", ShellFolderKeys.Row(this.keys.Nameless)["dcIconPath"]);
            Assert.Empty(Form1.datatable_shellfolders.Select("dcCLSID = '" + this.keys.NotShellFolder + "'"));
        }
    }
}
