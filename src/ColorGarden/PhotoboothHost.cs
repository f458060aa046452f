/*
 * Turns a screenshot from the photoshoot helper into a sprite named by the tile state's key.
 */
using Game.ElroTec.Scripts.Data;
using UnityEngine;

namespace ColorGarden
{
    /// <summary>
    /// Makes a tile's thumbnail from the photobooth camera's shot.
    /// </summary>
    public class PhotoboothHost : MonoSingleton<PhotoboothHost>
    {
        [SerializeField] private PhotoshootHelper _photoshootHelper;

        public Sprite GenerateTileStateTexture(TileState tileState, TileMapData tileData)
        {
            Texture2D texture = _photoshootHelper.TakeScreenshot();
            // The sprite covers the whole texture and has its pivot at the centre; for example, a
            // 256x256 shot gives Rect(0,0,256,256).
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = tileState.GetTileStateKey();
            return sprite;
        }

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
