/*
 * Captures camera renders as textures in two ways. One renders only the "Photobooth" layer into a
 * reusable 512x910 render texture and hands the result to callers. The other renders at screen
 * size into a temporary texture, encodes it to PNG and writes it into an "Icons" folder under
 * persistent data. Start must run before either capture, because it sets the save path, prepares
 * the folder and allocates the shared texture, which OnDestroy releases.
 */
using System.IO;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ColorGarden
{
    public class PhotoshootHelper : MonoBehaviour
    {
        [SerializeField] private Camera _camera;
        
        private string SavesPath;
        private RenderTexture _screenShotRenderTexture;

        private float _heightToWidth = 0.8f;

        private void Start()
        {
            SavesPath = Path.Combine(Application.persistentDataPath, "Icons");

            // Top-level files left from an earlier session are deleted at each start, so an old
            // share.png does not persist.
            if (Directory.Exists(SavesPath))
            {
                string[] files = Directory.GetFiles(SavesPath);

                foreach (var file in files)
                {
                    File.Delete(file);
                }
            }
            else
            {
                Directory.CreateDirectory(SavesPath);
            }

            int width = 512;
            int height = 910;
            // The shared target is allocated once and reused by every Screenshot call, which reads
            // a 512x910 rect from it, so both sizes must stay equal.
            _screenShotRenderTexture = new RenderTexture(width, height, 32);
        }

        private Texture2D ScreenshotShare()
        {
            int width = Screen.width;
            int height = Screen.height;
            
            // The texture is sized to the screen on each call and destroyed before returning,
            // while the caller owns the returned Texture2D.
            RenderTexture renderTexture = new RenderTexture(width, height, depth: 32);

            _camera.targetTexture = renderTexture;
            Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGBA32, false);
        
            _camera.Render();
        
            // ReadPixels copies from the active render texture, so it must be set after rendering
            // and before reading.
            RenderTexture.active = renderTexture;
            screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenShot.Apply();

            _camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(renderTexture);

            return screenShot;
        }

        /// <summary>
        /// Renders at a 0.5625 aspect, which is 512/910 rounded. Clear flags are restored as
        /// Skybox whatever they were before.
        /// </summary>
        private Texture2D Screenshot()
        {
            // The mask is saved so it can be restored after the capture, since clear flags and
            // aspect are overridden only for this render.
            int cullingMask = _camera.cullingMask;
            _camera.cullingMask = LayerMask.GetMask("Photobooth");
            _camera.clearFlags = CameraClearFlags.SolidColor;
            _camera.aspect = 0.5625f;
            
            int width = 512;
            int height = 910;
            
            _camera.targetTexture = _screenShotRenderTexture;
            RenderTexture.active = _screenShotRenderTexture;
            
            // Clearing to transparent keeps pixels from a previous capture in the shared texture
            // out of this one.
            GL.Clear(false, true, Color.clear);
            
            _camera.Render();
            
            Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGBA32, false);
            screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenShot.Apply();
            
            _camera.targetTexture = null;
            RenderTexture.active = null;
            _camera.cullingMask = cullingMask;
            _camera.clearFlags = CameraClearFlags.Skybox;
            _camera.ResetAspect();
            
            return screenShot;
        }

        public Texture2D TakeScreenshot()
        {
            return Screenshot();
        }

        /// <summary>
        /// The context menu entry lets this run from the component's menu in the editor.
        /// </summary>
        [ContextMenu("Do")]
        public string SavePhotoForSharing()
        {
            Texture2D screenShot = ScreenshotShare();
        
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
        
            // The filename is fixed, so each call overwrites the previous share.png.
            string filename = Path.Combine(SavesPath, "share.png");
        
            File.WriteAllBytes(filename, bytes);
            Debug.Log("Saved !");

            return filename;
        }

        private void OnDestroy()
        {
            Destroy(_screenShotRenderTexture);
        }
    }
}
