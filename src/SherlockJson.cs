/*
 * Builds a feedback record and serialises it with Unity's JsonUtility. The constructor splits its
 * arguments into three top-level fields and a nested SherlockData. ToJson therefore yields an
 * object with token, sendtime and appname, plus a "data" object holding the remaining values.
 */
using UnityEngine;
using System;

[Serializable]
public class SherlockJson
{
    public string token;
    public string sendtime;
    public string appname;
    public SherlockData data;

    public SherlockJson(string token, string sendtime, string appname, string feedback, int playtime, string userid, string language, string devicemodel, string version, int evaluation, int rank)
    {
        this.token = token;
        this.sendtime = sendtime;
        this.appname = appname;

        data = new SherlockData(feedback, playtime, userid, language, devicemodel, version, evaluation, rank);
    }

    /// <summary>
    /// Must stay Serializable with public fields, because JsonUtility skips anything else and the
    /// data field would drop out of the JSON.
    /// </summary>
    [Serializable]
    public class SherlockData
    {
        public string feedback;
        public int playtime;
        public string userid;
        public string language;
        public string devicemodel;
        public string version;
        public int evaluation;
        public int rank;

        public SherlockData(string feedback, int playtime, string userid, string language, string devicemodel, string version, int evaluation, int rank)
        {
            this.feedback = feedback;
            this.playtime = playtime;
            this.userid = userid;
            this.language = language;
            this.devicemodel = devicemodel;
            this.version = version;
            this.evaluation = evaluation;
            this.rank = rank;
        }
    }

    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }
}
