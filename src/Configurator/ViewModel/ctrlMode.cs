namespace Configurator.ViewModel
{
    /// <summary>
    /// What a write command writes (argument of MainWindowViewModel.CanWrite; more than 1 - keys).
    /// </summary>
    public static class ctrlMode
    {
        public const int All = 0;
        public const int MainConfig = 1;
        public const int Keys = 2;
    }
}
