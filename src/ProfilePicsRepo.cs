using System;
using System.Collections.Generic;
using Promises;
using UnityEngine;

/// <summary>
/// Profile pictures by name or address (the game's own pictures are named like "pxw_3", "pxw_STD", "AI_Easy").
/// Each picture is made once, as a blank texture carrying its name, and handed out again from then on.
/// </summary>
public class ProfilePicsRepo : zfMonoBehaviourSingleton<ProfilePicsRepo>
{
    private readonly Dictionary<string, Texture> pictures = new Dictionary<string, Texture>();

    /// <summary>
    /// Resolves with the name asked for and its picture.
    /// </summary>
    public Promise<Tuple<string, Texture>> GetProfilePic(string imageUrl)
    {
        string key = imageUrl ?? string.Empty;
        Texture picture;
        if (!pictures.TryGetValue(key, out picture))
        {
            picture = new Texture { name = key };
            pictures[key] = picture;
        }
        Deferred<Tuple<string, Texture>> deferred = new Deferred<Tuple<string, Texture>>();
        deferred.Resolve(Tuple.Create(imageUrl, picture));
        return deferred.Promise();
    }
}
