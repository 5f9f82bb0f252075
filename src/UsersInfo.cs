using System;
using System.Collections.Generic;

[Serializable]
public class UserInfo
{
    public string key;
    public string name;
    public string avatar;
}

/// <summary>
/// The speakers of an episode, read from UsersData/(episode)/userInfo. An unknown key gives an empty
/// name and avatar.
/// </summary>
[Serializable]
public class UsersInfo
{
    public List<UserInfo> users;

    public string UsernameForKey(string key)
    {
        UserInfo user = userForKey(key);
        return user != null ? user.name : string.Empty;
    }

    public string AvatarForKey(string key)
    {
        UserInfo user = userForKey(key);
        return user != null ? user.avatar : string.Empty;
    }

    private UserInfo userForKey(string key)
    {
        foreach (UserInfo user in users)
        {
            if (user.key == key)
            {
                return user;
            }
        }
        return null;
    }
}
