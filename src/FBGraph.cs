/*
 * Wraps Facebook Graph API calls for the player's picture, friend lists, friend avatars and
 * pending app requests, each answered asynchronously through an FB.API callback. A successful
 * player picture is stored in ShareData and announced with an UPDATE_USER_INFO broadcast so
 * listeners can refresh. Both friend queries pass their "data" array to CacheFriends, which
 * replaces ShareData.ListFBFriends as a whole. App requests are listed first, and then each one is
 * deleted with its own call.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;
using System;
using TowerDefense;
using TowerDefense.Data;

public static class FBGraph
{
    /// <summary>
    /// Kept in a static field so GetPlayerPicture reuses one delegate; on an error or a missing
    /// texture it returns before touching ShareData, so the old avatar stays and no broadcast goes
    /// out.
    /// </summary>
    private static FacebookDelegate<IGraphResult> PlayerPictureCallback = (IGraphResult result) =>
    {
        Debug.Log("PlayerPictureCallback");
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        else if (result.Texture == null)
        {
            Debug.Log("PlayerPictureCallback: No Texture returned");
            return;
        }

        ShareData.myAvatarTexture = result.Texture;
        EventManager.Broadcast(EventName.UPDATE_USER_INFO);
    };

    public static void GetPlayerPicture()
    {
        // Builds "/me/picture?g&width=128&height=128" through GetPictureQuery.
        FB.API(GetPictureQuery("me", 128, 128), HttpMethod.GET, PlayerPictureCallback);
    }


    #region GRAPH QUERIES: FRIENDS LIST
    public static void GetFriends()
    {
        string tempquery = "/me/friends?fields=id,name";

        FB.API(tempquery, HttpMethod.GET, GetFriendsCallback);
    }

    /// <summary>
    /// The result's "data" array goes to CacheFriends; without a "data" key nothing changes, and a
    /// value that is not a List&lt;object&gt; makes the cast throw.
    /// </summary>
    private static void GetFriendsCallback(IGraphResult result)
    {
        Debug.Log("GetFriendsCallback");
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        Debug.Log(result.RawResult);
        object obj;
        if (result.ResultDictionary.TryGetValue("data", out obj))
        {
            var friendList = (List<object>)obj;
            CacheFriends(friendList);
        }
    }
    #endregion

    #region GRAPH QUERIES: INVITABLE FRIENDS LIST
    public static void GetInvitableFriends()
    {
        string tempquery = "/me/invitable_friends?fields=id,first_name,picture.width(128).height(128)&limit=100";
        FB.API(tempquery, HttpMethod.GET, GetInvitableFriendsCallback);
    }

    /// <summary>
    /// Shares CacheFriends with GetFriendsCallback, so whichever of the two answers last decides
    /// the contents of ShareData.ListFBFriends.
    /// </summary>
    private static void GetInvitableFriendsCallback(IGraphResult result)
    {
        Debug.Log("GetInvitableFriendsCallback");
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        
        Debug.Log(result.RawResult);
        object obj;
        if (result.ResultDictionary.TryGetValue("data", out obj))
        {
            var friendList = (List<object>)obj;
            CacheFriends(friendList);
        }
    }
    
    #endregion
    private static void CacheFriends(List<object> newFriends)
    {
        // The new list is built before the shared one is cleared, so a missing "id" key, or neither
        // "name" nor "first_name", throws and leaves the previous list in place.
        List<FBFriend> totalFriendsList = new List<FBFriend>();
        for (int i = 0; i < newFriends.Count; i++)
        {
            var dict = newFriends[i] as Dictionary<string, object>;
            FBFriend tempFriend = new FBFriend();
            // Entries from /me/friends carry "name", while invitable entries only ask for
            // "first_name", so the fallback covers both queries; a value that is not a string
            // becomes null.
            tempFriend.UserName = (dict.ContainsKey("name") ? dict["name"] : dict["first_name"]) as string;
            tempFriend.FBId = dict["id"] as string;
            totalFriendsList.Add(tempFriend);
        }
        ShareData.ListFBFriends.Clear();
        ShareData.ListFBFriends.AddRange(totalFriendsList);
    }

    /// <summary>
    /// The callback runs only when a texture arrives; on an error or a null texture the caller is
    /// never called back.
    /// </summary>
    public static void GetPlayerAvatar(string userId, Action<Texture> callback)
    {
        FB.API(GetPictureQuery(userId, 128, 128),HttpMethod.GET, (IGraphResult result) =>
        {
            if (result.Error != null)
            {
                Debug.LogError(result.Error + ": for friend " + userId);
                return;
            }
            else if (result.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }
            callback(result.Texture);
        });
    }

    /// <summary>
    /// Every parameter starts with "&amp;", so "?g" leads the query string; with width 64 and
    /// onlyURL true the result is "/id/picture?g&amp;width=64&amp;redirect=false", and with no
    /// options it is just "/id/picture".
    /// </summary>
    public static string GetPictureQuery(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string query = string.Format("/{0}/picture", facebookID);
        string @params = width != null ? "&width=" + width.ToString() : string.Empty;
        @params += height != null ? "&height=" + height.ToString() : string.Empty;
        @params += type != null ? "&type=" + type : string.Empty;
        @params += onlyURL ? "&redirect=false" : string.Empty;
        if (@params != string.Empty)
        {
            query += "?g" + @params;
        }

        Debug.Log("Picture query:" + query);
        return query;
    }

    public static void GetAppRequest()
    {
        // The raw response is parsed without checking result.Error, and every entry in its "data"
        // array is passed by "id" to DeleteRequest, so fetching the requests also clears them.
        FB.API("/me/apprequests?access_token=" + AccessToken.CurrentAccessToken.TokenString, HttpMethod.GET, (IGraphResult result) =>
        {
            string request = result.RawResult;
            Debug.Log("Get app request result: " + request);
            var dict = Json.Deserialize(request) as Dictionary<string, object>;
            List<object> lstDataRe = new List<object>();
            lstDataRe = (List<object>)dict["data"];
            for (int i = 0; i < lstDataRe.Count; i++)
            {
                Dictionary<string, object> dictData = (Dictionary<string, object>)lstDataRe[i];
                string idRequest = dictData["id"].ToString();
                DeleteRequest(idRequest);
            }
        });
            
    }

    public static void DeleteRequest(string requestId)
    {
        // The response is only logged, and nothing tells the caller whether the delete succeeded.
        FB.API("/" + requestId + "?access_token=" + AccessToken.CurrentAccessToken.TokenString, HttpMethod.DELETE, (IGraphResult result) =>
        {
            Debug.LogError(result.Error);
        });
    }
}
