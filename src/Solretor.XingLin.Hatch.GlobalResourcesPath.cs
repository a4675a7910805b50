namespace Solretor.XingLin.Hatch
{
    /// <summary>
    /// Values named under this namespace; the resource paths are the global GlobalResourcesPath.
    /// </summary>
    public class GlobalResourcesPath
    {
        /// <summary>
        /// typeInt of UI_ParentCentre_Verification.Show.
        /// </summary>
        public class parentVerficationType
        {
            public const int stop = 4;
        }
    }
}
