/*
 * JSON shape of a login reply, holding the user id, username, current class type and a session
 * token under data.
 */
using UnityEngine;

[System.Serializable]
public class WSLoginData : WSRootData
{
    [System.Serializable]
    public class LoginData
    {
        public int userId;
        public string username;
        public int currClassType;
        public string token;
    }

    public LoginData data;
}
