using System;
using Promises;
using UnityEngine;

/// <summary>
/// This device's player identity: a Guid made once and kept in PlayerPrefs, and the game's prefix
/// used for picture names and server data.
/// </summary>
public class ddNetIdentityManager : zfMonoBehaviourSingleton<ddNetIdentityManager>
{
    public string GamePrefix = "pxw";

    public Guid ddNetId { get; private set; }

    /// <summary>
    /// Loads the stored identity, or registers a new one on first use, and makes it the account id.
    /// </summary>
    public Promise RegisterOrLogin()
    {
        Deferred deferred = new Deferred();
        if (ddNetId == Guid.Empty)
        {
            string stored = PlayerPrefs.GetString("ddNetId", string.Empty);
            Guid id;
            if (!Guid.TryParse(stored, out id))
            {
                id = Guid.NewGuid();
                PlayerPrefs.SetString("ddNetId", id.ToString());
            }
            ddNetId = id;
        }
        if (zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id == Guid.Empty)
        {
            zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id = ddNetId;
        }
        deferred.Resolve();
        return deferred.Promise();
    }
}
