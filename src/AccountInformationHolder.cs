using System;

/// <summary>
/// The signed-in account's id (from the identity, and as the server reports it).
/// </summary>
public class AccountInformationHolder : zfMonoBehaviourSingleton<AccountInformationHolder>
{
    public Guid Id;
}
