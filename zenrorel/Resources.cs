namespace zenrorel
{
    /// <summary>
    /// Marks the app's texts: Resources.resx (German) and Resources.en.resx beside it.
    /// </summary>
    public class Resources
    {
    }
}
