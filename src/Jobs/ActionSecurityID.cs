namespace CyroTro.WinForms.Jobs
{
    /// <summary>
    /// Job is a compile-time constant, so callers embed its value. Changing it requires recompiling
    /// them.
    /// </summary>
    public static class ActionSecurityID
    {
        /// <summary>
        /// Id da ação do cadastro de jobs
        /// </summary>
        public const int Job = 800000015;
    }
}
