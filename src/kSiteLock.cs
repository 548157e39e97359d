/*
 * Checks the player's URL against allowed protocol prefixes, exact IP addresses and domain
 * suffixes. When the URL fails, outside telrilia mode and with development mode off, it marks the
 * build hijacked. It then shows a contact dialog after ten seconds and keeps lowering the frame
 * rate. SiteCheck separately runs a script in the hosting page that leaves for the report address
 * when the page domain fails a regular expression.
 */
using System;
using System.Text;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
[Serializable]
public class kSiteLock : kAsset
{
    bool lockenabled = true;

    string[] domains = new string[]{"portal-cn.example","portal.example","portal-hu.example"};

    string[] ipaddresses = new string[]{"192.168.50.252"};

    string[] protocols = new string[]{"iosappgroup://","file:///private/var/mobile/Containers/Shared/AppGroup/"};

    string reportURL = "http://report.vendor.example";

    public bool hijacked;

    [HideInInspector]
    public Material hijackedMaterial;

    string regular_expression;

    public virtual void Awake()
    {
        hijackedMaterial = new Material(Shader.Find("Hidden/QUANOVEX/Hijacked"));
    }

    public virtual void GenerateRandomFrameRate()
    {
        // Range with floats returns a float that the cast truncates, so 6.8 becomes 6; the value
        // is stored in kGlobals and applied as the target frame rate.
        var randomFrameRate = (int) UnityEngine.Random.Range(4.0f, 8.0f);
        kGlobals.frameRate = randomFrameRate;
        Application.targetFrameRate = randomFrameRate;
    }

    public virtual void URLCheck(string _url)
    {
        int i = default(int);
        int j = default(int);
        bool urlAllowed = false;
        bool devmode = true;

        for (i = 0; i < protocols.get_length(); ++i)
        {
            // A URL that starts with any listed protocol prefix is allowed.
            if (_url.IndexOf(protocols[i]) == 0) urlAllowed = true;
        }

        _url = kUtils.RemoveProtocol(_url);

        // Once the protocol is removed, the part before the first slash is the host.
        String[] urlArray = _url.Split("/"[0]);

        for (i = 0; i < ipaddresses.get_length(); ++i)
        {
            if (kUtils.StringsEqual(ipaddresses[i], urlArray[0])) urlAllowed = true;
        }

        if (!urlAllowed)
        {
            for (i = 0; i < domains.get_length(); ++i)
            {
                String[] d1 = domains[i].Split("."[0]);
                String[] d2 = urlArray[0].Split("."[0]);

                // Domain labels are compared from the right, and a listed domain longer than the
                // host is skipped. Example: listed "site.tld" against host "sub.site.tld": j=1
                // matches "tld", j=2 matches "site" and equals the listed length, so the URL is
                // allowed.
                if (d1.Length > d2.Length) continue;

                for (j = 1; kUtils.StringsEqual(d1[d1.Length - j], d2[d2.Length - j]); j++)
                {
                    if (d1.Length == j)
                    {
                        urlAllowed = true;
                        break;
                    }
                }
            }
        }

        if (!kGlobals.telrilia && !urlAllowed && !devmode)
        {
            // CancelInvoke drops earlier scheduled calls, so repeated failed checks do not stack
            // dialogs or timers. Throttling first runs after 5 to 7 seconds and then every 3
            // seconds.
            CancelInvoke();
            Invoke("ShowContactDialog", 10.0f);
            InvokeRepeating("GenerateRandomFrameRate", UnityEngine.Random.Range(5.0f, 7.0f), 3.0f);
            hijacked = true;
        }
    }

    public virtual void ShowContactDialog()
    {
        k.windowDialogManager.ShowUnknownErrorContactDialog();
        return;
    }

    public virtual void SiteCheck()
    {
        // The script runs in the hosting page. If document.domain fails the regular expression,
        // the page is sent to the report URL plus "/url/" plus the base64 form of the player's
        // absolute URL.
        Application.ExternalEval(
            RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("if(!(new RegExp('", regular_expression), "')).test(document.domain)) { document.location='"), reportURL), "/url/"), Base64EncodeURL()), "'; }")
            );
    }

    public virtual String Base64EncodeURL()
    {
        byte[] bytes = Encoding.UTF8.GetBytes(Application.absoluteURL);
        return Convert.ToBase64String(bytes);
    }
}
