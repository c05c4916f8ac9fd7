namespace NExtensions.Navigation
{
    /// <summary>
    /// A page that CustomNavigationService loads once it has been navigated to.
    /// </summary>
    public interface IPageWithParameters
    {
        void Load();
    }

    /// <summary>
    /// A page that CustomNavigationService loads with the parameters of the navigation.
    /// </summary>
    public interface IPageWithParameters<T>
    {
        void Load(T parameters);
    }
}
