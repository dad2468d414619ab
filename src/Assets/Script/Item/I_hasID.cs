/*
 * An item whose target id a saved level sets when it is loaded.
 */
namespace Assets.Script.Item
{
    public interface I_hasID
    {
        void setID(int ID);
    }
}
