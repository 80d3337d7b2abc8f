/*
 * Converts between eight half-width punctuation marks and their full-width forms using chained
 * string replacements, one method for each direction. Server_Modle applies HWToFW to every encoded
 * message part and FWToHW before decoding, so the two methods must keep exactly mirrored pairs.
 */
using UnityEngine;

public class FWandHW
{
    //半形 :全型
    public string cut01 = ","; public string cut02 = ";"; public string cut03 = "@"; public string cut04 = "&"; public string cut05 = "､"; public string cut06 = ":"; public string cut07 = "#"; public string cut08 = ">";
    //全型 :半形
    public string cut01_1 = "，"; public string cut02_1 = "；"; public string cut03_1 = "＠"; public string cut04_1 = "＆"; public string cut05_1 = "、"; public string cut06_1 = "："; public string cut07_1 = "＃"; public string cut08_1 = "＞";

    /// <summary>
    /// A null InS throws NullReferenceException. Text without any of these marks comes back
    /// unchanged.
    /// </summary>
    public string FWToHW(string InS)
    {
        return InS.Replace(cut01_1, cut01).Replace(cut02_1, cut02).Replace(cut03_1, cut03).Replace(cut04_1, cut04).Replace(cut05_1, cut05).Replace(cut06_1, cut06).Replace(cut07_1, cut07).Replace(cut08_1, cut08);
    }
    public string HWToFW(string InS)
    {
        return InS.Replace(cut01, cut01_1).Replace(cut02, cut02_1).Replace(cut03, cut03_1).Replace(cut04, cut04_1).Replace(cut05, cut05_1).Replace(cut06, cut06_1).Replace(cut07, cut07_1).Replace(cut08, cut08_1);
    }
}
