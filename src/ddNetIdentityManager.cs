using System;
using Promises;
using UnityEngine;

/// <summary>
/// This device's player identity: a Guid made once and kept in PlayerPrefs until the server reports the account's
/// own (AccountInformationHolder), and the game's prefix used for picture names and server data.
/// </summary>
public class ddNetIdentityManager : zfMonoBehaviourSingleton<ddNetIdentityManager>
{
    public string GamePrefix = "pxw";

    /// <summary>The own id: the account id held in AccountInformationHolder.</summary>
    public Guid ddNetId
    {
        get { return zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id; }
    }

    /// <summary>
    /// Loads the stored identity, or registers a new one on first use, as the account id until the server reports it.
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
            zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id = id;
        }
        deferred.Resolve();
        return deferred.Promise();
    }
}
