/*
 * Contract for windows whose menu can be rebuilt on request through ReloadMenu.
 */
namespace CallQEditor
{
    public interface EditorReloadableMenuWindow 
    {
        void ReloadMenu();
    }
}
