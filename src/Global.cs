/*
 * Holds static save-storage settings shared across the game: the async save device plus the file
 * and container names for save data.
 */
using EasyStorage;
using Microsoft.Xna.Framework.Graphics;

namespace TrailOfFearsPC
{
    public class Global
    {
        #region Save Device Variables (Just use ;) )
        static public IAsyncSaveDevice SaveDevice;
        static public string fileName_options = "Apocalyptic_Path";
        static public string containerName = "Apocalyptic_Path_Save_Data";
        #endregion
    }
}
