/*
 * Loads every Sprite under the Sprites resource folder and every RenderTexture under Textures once
 * in Awake, then answers lookups by asset name from those lists. Before Awake runs, the lists are
 * empty, so lookups return null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResourcesManager : SingletonBehaviour<ResourcesManager>
{
    public static string SpritesPath = "Sprites";
    public static string TexturesPath = "Textures";

    void Awake()
    {
        Sprite[] loadedSprites = Resources.LoadAll<Sprite>(SpritesPath);
        sprites = loadedSprites.ToList();

        RenderTexture[] loadedRenderTextures = Resources.LoadAll<RenderTexture>(TexturesPath);
        renderTextures = loadedRenderTextures.ToList();
    }

    List<Sprite> sprites = new List<Sprite>();
    public Sprite GetSpriteWithName(string name)
    {
        // Returns the first loaded sprite whose name matches exactly, case included, or null if
        // none does.
        return sprites.FirstOrDefault(x => x.name.Equals(name));
    }

    List<RenderTexture> renderTextures = new List<RenderTexture>();
    public RenderTexture GetRenderTextureWithName(string name)
    {
        return renderTextures.FirstOrDefault(x => x.name.Equals(name));
    }
}
