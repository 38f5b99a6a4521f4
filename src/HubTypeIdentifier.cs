/*
 * Identifies which hub software sent a $Lock handshake line by testing it against a fixed, ordered
 * chain of regular expressions, and reports the guess in the connection's main chat.
 * HubTypeIdentifier overrides a single hook from PluginInheritClass091, IngoingProtocol_Hub. That
 * hook ignores every command that does not start with $Lock, lets the first matching pattern
 * choose a label, and passes the label to NMDC_recieveprotocol.MainChat. No state is kept between
 * calls, so each $Lock is judged on its own.
 */
using System;
using System.Text.RegularExpressions;
using WindowsApplication1.Plugin;
using WindowsApplication1.Protocol;

namespace ExampleDllProject
{
    /// <summary>
    /// Holds no fields of its own beyond the inherited name and version, so nothing learned from
    /// one $Lock carries over to the next.
    /// </summary>
    class HubTypeIdentifier : PluginInheritClass091
    {
        public HubTypeIdentifier()
        {
            // Name and version live in fields inherited from PluginInheritClass091 and are set
            // once here; nothing in this class changes them later.
            name = "Hub Type Identifier";
            version = "0.1";
        }

        /// <summary>
        /// Command must be non-null, since StartsWith is called on it before any other check.
        /// </summary>
        public override bool IngoingProtocol_Hub(string command, WindowsApplication1.Connection con)
        {
            // StartsWith with a string argument is case-sensitive, so "$lock" is skipped. A line
            // such as "$LockX" still enters the block, but every pattern below requires "$Lock "
            // with a space, so it ends up reported as Unknown.
            if (command.StartsWith("$Lock"))
            {
                // Kept when no pattern matches; the announcement below is still made, so each
                // $Lock leads to one MainChat call. A line that matches nothing is tested against
                // every pattern in the ladder.
                string HubType = "Unknown";

                if (Regex.IsMatch(command, "^\\$Lock [a-z]{2,200} Pk=[a-z]{2,200}$"))
                {
                    // The chain is an if/else-if ladder, so order matters: the first matching
                    // pattern decides and later ones are never tried. This first test accepts only
                    // a lock and Pk made entirely of lowercase ASCII letters, 2 to 200 each, for
                    // example "$Lock abcdef Pk=xyz".
                    HubType = "NMDCHub2";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{30,100} Pk=OpenDCd$"))
                {
                    // The ^ and $ anchors make most tests whole-line matches, so a line with extra
                    // trailing text falls through to later branches.
                    HubType = "OpenDCD";
                }
                else if (Regex.IsMatch(command, "^\\$Lock DC\\+\\+HubRedirecterBySniper Pk=HubRedirecter"))
                {
                    // This pattern has no closing $, so any command that begins with the given
                    // lock and Pk text matches even if more follows; several later tests share
                    // this prefix-only form.
                    HubType = "RedirectHub &apos;Sniper&apos;s version";
                }
                else if (Regex.IsMatch(command, "^\\$Lock DCHPRO Pk=[0-9a-zA-Z\\.,]{5,8}$"))
                {
                    // Lengths are inclusive ranges. The Pk here may have 5 to 8 digits, letters,
                    // dots or commas, so "Pk=abc12" (5) matches but "Pk=abc1" (4) does not.
                    HubType = "DCHPro";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLashwaswrittenbynevandyoshiandfusbar2DfsTPlnd Pk=c2DaLnrJQ2dsE\\(&apos;P$"))
                {
                    HubType = "Ash";
                }
                else if (Regex.IsMatch(command, "^\\$Lock ABCDEFGHIJKLMNOPQABCDEFGHIJKLMNOPQ Pk=THISISATEST$"))
                {
                    HubType = "Undetected &apos;hub-one.example &quot;PtokaX DC Hub 0.3.2.2 PF&apos;2003 edition&quot;";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL_verlihub (Pk|pK)=version[a-zA-Z0-9_\\.\\+ ]{1,60}$"))
                {
                    // (Pk|pK) accepts either casing of the key name, and the version tail may
                    // contain spaces, underscores, dots and plus signs, 1 to 60 of them.
                    HubType = "VerliHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-z:;&lt;=&gt;\\?@\\[\\]\\^_`]{45} Pk=PTOKAX$"))
                {
                    HubType = "PtokaX &apos;PtokaX DC Hub PPK devel build";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [A-Z] Pk=[0-9A-Za-z%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{15,16}$"))
                {
                    HubType = "SDHub &apos;SdHub++ 0.10, Agent 0017&apos;s hub software (with too short lock)";
                }
                else if (Regex.IsMatch(command, "^\\$Lock XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX Pk=DCSH:[0-9\\.]{1,5}$"))
                {
                    // Two different fixed locks lead to this same label here and in a later
                    // branch; both need a Pk ending in a version of 1 to 5 digits and dots.
                    HubType = "DCSH";
                }
                else if (Regex.IsMatch(command, "^\\$Lock NoLockImplementedYet Pk=1234$"))
                {
                    HubType = "Undetected &apos;hub-two.example";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLABCABCABCABCABCABC Pk=DCSH:[0-9\\.]{1,5}$"))
                {
                    HubType = "DCSH";
                }
                else if (Regex.IsMatch(command, "^\\$Lock REDIRECTHUB-V[0-9\\.]{1,5}-ABCABCABCABCABCABC Pk=aDe2003$"))
                {
                    HubType = "RedirectHub &apos;Ade&apos;s version";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{30,100} Pk=opendcd$"))
                {
                    // Repeats an earlier branch except that the Pk text is lowercase;
                    // Regex.IsMatch without options is case-sensitive, so each casing needs its
                    // own test.
                    HubType = "OpenDCD";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLABCABCABCABCABCABCABC Pk=ZPOCCHRISITANCABC$"))
                {
                    HubType = "ZPocHub &apos;ZDC Room Server (ZPOC w,dc protocol)";
                }
                else if (Regex.IsMatch(command, "^\\$Lock NONEXTENDEDPROTOCOLABCABCABCABC Pk=OPENCSHARPHUB$"))
                {
                    HubType = "OpenCSharpHub &apos;Older version";
                }
                else if (Regex.IsMatch(command, "^\\$Lock .{30,80} Pk=SBDCHUB$"))
                {
                    // The lock may be any 30 to 80 characters rather than a restricted set, so
                    // only the fixed Pk singles out this case.
                    HubType = "SBHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL Pk=NETC$"))
                {
                    HubType = "Netcomandos Newer variation";
                }
                else if (Regex.IsMatch(command, "^\\$Lock YHUB::This_hub_was_written_by_Yoshi::.{13,20} Pk=[A-Za-z0-9\\.\\[\\] ]{3,26}$"))
                {
                    HubType = "YHub &apos;pre-Beta 0.387 [t9]";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-z]{16} Pk=ImpHub$"))
                {
                    // The lock must be exactly 16 letters or digits; 15 or 17 falls through.
                    HubType = "ImpHub &apos;newer version";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLABCABCABCABCABCABCABC Pk=PTOKAX_0\\.1\\.6"))
                {
                    HubType = "Undetected &apos;hub-three.example, doesnt look like Ptokax, more like DCH++ or opendchub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock NONEXTENDEDPROTOCOLABCABC Pk=DCHUBPLUSPLUS[0-9\\.]{1,6}ABCABC$"))
                {
                    HubType = "DCHpp pre-0.290";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{30,100} Pk=Net4God$"))
                {
                    HubType = "ZPocHub &apos;Net2God,OpenDCD variation";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{50,100} Pk=[0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{5}$"))
                {
                    // A generic shape of 50 to 100 lock characters and exactly 5 Pk characters.
                    // Because it sits after the fixed-Pk tests above, a line that also fits one of
                    // those keeps the earlier label.
                    HubType = "DCDaemon";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-z:;&lt;=&gt;\\?@\\[\\]\\^_`]{45} Pk=PTOKAX[0-9A-Za-z:;&lt;=&gt;\\?@\\[\\]\\^_`]{16}$"))
                {
                    HubType = "PtokaX &apos;Ptaczek&apos;s version";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLABCABCABCABCABCABCABC Pk=OPENDCVBHUBABCABC$"))
                {
                    HubType = "OpenDCVBHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLABCABCABCABCABCABCABC Pk=TMMDCHUBABCABC"))
                {
                    HubType = "TMMDCHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLDEFDEFDEFDEFDEFDEFDEF Pk=xDC[0-9\\.,]{1,5}DEFDEF$"))
                {
                    HubType = "xDC &apos;xDC";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLDEFDEFDEFDEFDEFDEFDEF Pk=ISDCH[0-9\\.,]{1,5}DEFDEF$"))
                {
                    HubType = "ISDCH";
                }
                else if (Regex.IsMatch(command, "^\\$Lock Sending_key_isn&apos;t_neccessary,_key_won&apos;t_be_checked. Pk=Same_goes_here\\."))
                {
                    HubType = "OpenDCHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL[0-9A-Za-z%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{29} Pk=PtokaX"))
                {
                    HubType = "PtokaX";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL:SPEEDSHAKE_This_hub_was_written_by_Yoshi_ Pk=None"))
                {
                    HubType = "YHub &apos;pre-0.385";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLDEFDEFDEFDEFDEFDEFDEF Pk=SDCH[0-9\\.,]{1,9}DEFDEF$"))
                {
                    // Same layout as two earlier branches, but the version between the fixed Pk
                    // prefix and suffix may be up to 9 characters instead of 5.
                    HubType = "SDCH";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-z#%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`\\}~àç]{48,80} Pk=[0-9A-Za-z#%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`\\}~àç]{15}$"))
                {
                    HubType = "OpenCSharpHub &apos;Very old version";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL::This_hub_was_written_by_Yoshi::.{13,20} Pk=YHub$"))
                {
                    HubType = "YHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{28} Pk=$"))
                {
                    // Matches a 28-character lock followed by "Pk=" with nothing after it, that
                    // is, an empty key.
                    HubType = "Netcomandos &apos;Claims to be NMDCH but lock length is static and pk missing";
                }
                else if (Regex.IsMatch(command, "^\\$Lock ANGELHUBSERVEREXTENDEDPROTOCOL pk=ANGELHUBV[0-9\\.]{1,6}$"))
                {
                    // This test spells the key name as lowercase "pk=", and since matching is
                    // case-sensitive it will not accept "Pk=".
                    HubType = "AngelHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL Pk=ImpHub$"))
                {
                    HubType = "ImpHub &apos;hub-four.example";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{30,80} Pk=[0-9A-Za-y]{10}$"))
                {
                    HubType = "Netcomandos";
                }
                else if (Regex.IsMatch(command, "^\\$Lock XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX Pk=DIRECTCONNECTSECURHUB$"))
                {
                    HubType = "DCSH &apos;pre v1.2";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{30,60} Pk=\\[YABBA-[0-9\\.]{5,8}\\][0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{2}$"))
                {
                    // The Pk must be a bracketed tag holding a 5 to 8 character version of digits
                    // and dots, followed by exactly 2 more characters.
                    HubType = "YABBA";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-y%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{50,100} $"))
                {
                    // Requires the line to end right after the lock and one space, with no Pk part
                    // at all.
                    HubType = "Undetected &apos;hub-five.example (claims to be nmdch 1.0.25, lock missing, probably opendcd variation)";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLABCABCABCABC Pk=OPENCSHARPHUB$"))
                {
                    HubType = "OpenCSharpHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock BUILDBYEXAMPLEAUTHOR@HUBMAKER.EXAMPLE Pk=GSDCHUBSERVERABABABABA"))
                {
                    HubType = "GSDCHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-z\\*&lt;&gt;%-&apos;:;\\(\\)\\+]{54} Pk=[0-9A-Za-z\\*&lt;&gt;%-&apos;:;\\(\\)\\+]{16}$"))
                {
                    // A 54-character alphanumeric lock with a 16-character alphanumeric Pk
                    // satisfies both this test and the broader 40-to-120/16 test after it, and
                    // gets this label because it comes first.
                    HubType = "Shasta";
                }
                else if (Regex.IsMatch(command, "^\\$Lock [0-9A-Za-z%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{40,120} Pk=[0-9A-Za-z%&&apos;\\(\\)\\*\\+,-\\.,:;&lt;=&gt;\\?@\\[\\]\\^_`]{16}$"))
                {
                    // The broadest length-based test, reached only when none of the more specific
                    // patterns before it matched.
                    HubType = "NMDCHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock LINUXHUB Pk=EXTENDED$"))
                {
                    HubType = "ImpHub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL_nimaci Pk=version[0-9\\.,]{1,7}$"))
                {
                    HubType = "Nimaci";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLABCABC Pk=DCHUBPLUSPLUS[0-9a-z\\.]{1,7}ABCABC$"))
                {
                    HubType = "DCHpp";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOLABCABCABCABCABCABCABC Pk=ZDCROOMSERVERAABC$"))
                {
                    HubType = "ZPocHub &apos;ZDC Room Server (ZPOC w,dc protocol)";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL_(winverlihub|winverliHub|WinVerliHub) (Pk|pK)=version[a-zA-Z0-9_\\.\\+ ]{1,60}$"))
                {
                    // The alternation lists three exact spellings of the word after the
                    // underscore; other casings are not accepted.
                    HubType = "WinVerlihub";
                }
                else if (Regex.IsMatch(command, "^\\$Lock Sparrow DC HUB:11241124740527"))
                {
                    // Matches only a fixed lock prefix, with no Pk part and no end anchor.
                    HubType = "Sparrow &apos;hub-six.example, only seen once";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL::LatHack_DC_Hub Pk=LatHack_DC_Hub$"))
                {
                    HubType = "LatHack";
                }
                else if (Regex.IsMatch(command, "^\\$Lock X\\(f355e24-3Q6hgfsBd3#3rd2 Pk=PTOKAX%3FTc,"))
                {
                    HubType = "Verlihub &apos;hub-seven.example, claims to be ptokax but static and too short lock";
                }
                else if (Regex.IsMatch(command, "^\\$Lock EXTENDEDPROTOCOL::This_hub_was_written_by_Yoshi::CTRL\\[.{2,5}\\] Pk=YnHub"))
                {
                    HubType = "YnHub";
                }

                // Runs once per $Lock, after the whole chain, with either the matched label or
                // Unknown; the text goes with the connection to NMDC_recieveprotocol.MainChat.
                NMDC_recieveprotocol.MainChat(con, "*** This hub runs " + HubType);
            }

            // False is returned for every command, whether or not it was a $Lock, so the result
            // never depends on the match.
            return false;
        }
    }
}
