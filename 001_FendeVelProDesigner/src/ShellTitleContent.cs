namespace FendeVel.ProDesigner
{
    /// <summary>
    /// What the shell's title bar shows: the company, then the application's name and version, as
    /// the content control's text.
    /// </summary>
    public class ShellTitleContent
    {
        public string Company { get; set; }
        public string NameAndVersion { get; set; }

        public override string ToString()
        {
            return Company + " " + NameAndVersion;
        }
    }
}
