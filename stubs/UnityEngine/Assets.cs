// Stand-in for the Unity engine's assets and services: textures, materials, renderers, particle systems,
// audio, the camera, WWW (really fetches http and file URLs), PlayerPrefs (kept in a small JSON file) and
// SystemInfo. Nothing is drawn or played: art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    // A blank placeholder: no image is held.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Material : Object
    {
        public int renderQueue = 2000;

        // A copy of the source material (or a default one when there is none).
        public Material(Material source)
        {
            if ((object)source != null)
            {
                name = source.name;
                renderQueue = source.renderQueue;
            }
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        private Material ownMaterial;

        public Material material
        {
            get { return ownMaterial ?? sharedMaterial; }
            set { ownMaterial = value; }
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class AudioSource : Behaviour
    {
        // There is no sound device: nothing is played.
        public void Play()
        {
        }
    }

    public class Camera : Behaviour
    {
        private static Camera mainCamera;

        public static Camera main
        {
            get
            {
                if (mainCamera == null)
                {
                    mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
                }
                return mainCamera;
            }
        }
    }

    public class WWW
    {
        private static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool done;
        private byte[] data;
        public string url;
        public string error;

        // A file URL is read at once; an http one is fetched in the background.
        public WWW(string url)
        {
            this.url = url;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
            {
                Fetch(uri);
            }
            else
            {
                Task.Run(() => Fetch(uri));
            }
        }

        private void Fetch(Uri uri)
        {
            try
            {
                if (uri == null)
                {
                    throw new ArgumentException("Invalid URL: " + url);
                }
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    HttpResponseMessage response = client.GetAsync(uri).Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new IOException((int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                    data = response.Content.ReadAsByteArrayAsync().Result;
                }
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return data == null ? null : new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }

        // Images are not decoded: a blank placeholder texture.
        public Texture2D texture
        {
            get { return new Texture2D(1, 1); }
        }
    }

    public static class SystemInfo
    {
        // Settable; from the environment variable DEVICE_ID when set.
        public static string deviceUniqueIdentifier = Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-" + Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        private static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
        private static Dictionary<string, string> values = null;

        // The file the preferences are kept in (from PLAYERPREFS_FILE when set); read again when changed.
        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                values = null;
            }
        }

        public static int GetInt(string key)
        {
            int value;
            string text;
            return Values().TryGetValue("i:" + key, out text) && int.TryParse(text, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Set("i:" + key, value.ToString());
        }

        public static string GetString(string key)
        {
            string text;
            return Values().TryGetValue("s:" + key, out text) ? text : "";
        }

        public static void SetString(string key, string value)
        {
            Set("s:" + key, value ?? "");
        }

        private static Dictionary<string, string> Values()
        {
            if (values == null)
            {
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
            }
            return values;
        }

        private static void Set(string key, string value)
        {
            Values()[key] = value;
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }
}
