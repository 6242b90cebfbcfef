/*
 * Builds strings and bytes from the values returned by the GetValue helpers. The two hashing
 * helpers turn text into a SHA-256 digest, either raw or in Base64. The writer protects the text
 * from BuildLicenseText with LicenseData.Protect and stores the result in a file. The ComposeLabel
 * methods join up to four selected values with separators taken from Lookup.GetString. The
 * ComposeDigestLabel methods build a string from two bytes of Lookup.ComputeDigest for each slot,
 * then end with two bytes of a digest taken over the whole string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Security;
using System.Security.Permissions;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using StringLookup;
using LitJson;

namespace EncryptedFileStore
{
    internal sealed partial class CryptoHelper
    {
        /// <summary>
        /// Returns the 32-byte SHA-256 digest of the text's UTF-16LE bytes, with the whole byte
        /// array reversed first. A null text makes Encoding.GetBytes throw ArgumentNullException.
        /// </summary>
        public static byte[] HashReversedUnicode(string text)
        {
          byte[] bytes = Encoding.Unicode.GetBytes(text);
          // The reversal flips the order of the characters and also the two bytes within each
          // character. For example, "ab" is 61 00 62 00 and becomes 00 62 00 61, so the digest
          // differs from the one HashToBase64 computes for the same text.
          Array.Reverse(bytes);
          HashAlgorithm algorithm = null;
          // If creating the CSP-backed implementation throws anything, the default SHA256
          // implementation is used instead. Both produce the same digest.
          try{algorithm = new SHA256CryptoServiceProvider();}catch{algorithm = SHA256.Create();}
          // The using block disposes the algorithm as soon as the single ComputeHash call returns.
          byte[] hash; using(algorithm) hash = algorithm.ComputeHash(bytes);
          return hash;
        }
        /// <summary>
        /// Same hashing as HashReversedUnicode but without the byte reversal, and the result comes
        /// back as Base64 text.
        /// </summary>
        public static string HashToBase64(string text)
        {
          byte[] bytes = Encoding.Unicode.GetBytes(text);
          HashAlgorithm algorithm = null;
          try{algorithm = new SHA256CryptoServiceProvider();}catch{algorithm = SHA256.Create();}
          byte[] hash; using(algorithm) hash = algorithm.ComputeHash(bytes);
          // A 32-byte digest encodes to 44 Base64 characters: 11 groups of 4, with one trailing
          // '=' of padding.
          string encoded = Convert.ToBase64String(hash);
          return encoded;
        }
        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one, so any earlier content at
        /// the path is replaced by the protected blob.
        /// </summary>
        public static void WriteProtectedBlobToFile(string path)
        {
          string content = BuildLicenseText();
          // The text is built fresh on each call, and only the protected bytes reach the disk,
          // never the plain text.
          byte[] blob = LicenseData.Protect(content);
          FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
          stream.Write(blob, 0, blob.Length);
          stream.Close();
        }
        /// <summary>
        /// Appends the selected values in the fixed order A, B, C, D. A separator goes in only when
        /// result is already non-empty, so the output never starts with a separator. With only
        /// useSecond and useThird set, the result is B + separator + C. With every flag false, it
        /// is "". If an earlier value comes back empty, the separator before the next value is
        /// skipped too.
        /// </summary>
        internal static string ComposeLabelOne ( bool useFirst ,bool useSecond ,bool useThird ,bool useFourth )
        {
            string result = ""; if( useFirst ) result = GetValueA();
            // Each position asks Lookup.GetString for its own key, so the separators before B, C
            // and D need not be the same string.
            if( useSecond ){ if( result.Length > 0 ) result += Lookup.GetString(-757360589>>6^-11836938); result += GetValueB();}
            if( useThird ){ if( result.Length > 0 ) result += Lookup.GetString(-537751470>>4^-33610093); result += GetValueC();}
            if( useFourth ){ if( result.Length > 0 ) result += Lookup.GetString(1966687305-1357868967^608820020); result += GetValueD();}
            return result;
        }
        /// <summary>
        /// Same joining rule as ComposeLabelOne, but the first slot uses GetValueE instead of
        /// GetValueA. The remaining slots are B, C and D.
        /// </summary>
        internal static string ComposeLabelTwo ( bool useFirst ,bool useSecond ,bool useThird ,bool useFourth )
        {
            string result = ""; if( useFirst ) result = GetValueE();
            if( useSecond ){ if( result.Length > 0 ) result += Lookup.GetString(398494909^1191119190^1363118717); result += GetValueB();}
            if( useThird ){ if( result.Length > 0 ) result += Lookup.GetString(1028928010^1028930972); result += GetValueC();}
            if( useFourth ){ if( result.Length > 0 ) result += Lookup.GetString(-1860641427+1413190961^-447447800); result += GetValueD();}
            return result;
        }
        /// <summary>
        /// Same joining rule, with the values in the order A, F, G, E.
        /// </summary>
        internal static string ComposeLabelThree ( bool useFirst ,bool useSecond ,bool useThird ,bool useFourth )
        {
            string result = ""; if( useFirst ) result = GetValueA();
            if( useSecond ){ if( result.Length > 0 ) result += Lookup.GetString(477288490^477288380); result += GetValueF();}
            if( useThird ){ if( result.Length > 0 ) result += Lookup.GetString(-986660920^-986664866); result += GetValueG();}
            if( useFourth ){ if( result.Length > 0 ) result += Lookup.GetString(-1680097^-1682807); result += GetValueE();}
            return result;
        }
        /// <summary>
        /// Same joining rule, with the values in the order A, F, G, H.
        /// </summary>
        internal static string ComposeLabelFour ( bool useFirst ,bool useSecond ,bool useThird ,bool useFourth )
        {
            string result = ""; if( useFirst ) result = GetValueA();
            if( useSecond ){ if( result.Length > 0 ) result += Lookup.GetString(26381335<<3^211054382); result += GetValueF();}
            // This passes the same key to Lookup.GetString as the separator before F does.
            if( useThird ){ if( result.Length > 0 ) result += Lookup.GetString(26381335<<3^211054382); result += GetValueG();}
            if( useFourth ){ if( result.Length > 0 ) result += Lookup.GetString(-1397782288>>2^-349442646); result += GetValueH();}
            return result;
        }
        /// <summary>
        /// Builds the string slot by slot. A selected slot appends bytes 3 and 11 of
        /// Lookup.ComputeDigest over the UTF-16LE bytes of its value (A, F, G, then I), each
        /// formatted through Byte.ToString with a format from Lookup, and then a separator. The
        /// result therefore depends on which flags are set and in what order the slots run.
        /// </summary>
        internal static string ComposeDigestLabelOne ( bool useFirst ,bool useSecond ,bool useThird ,bool useFourth )
        {
            string result = "";
            // UseMachineKeyStore is a static property, so setting it changes where key containers
            // are kept for every later RSACryptoServiceProvider in the process. Nothing in this
            // method uses RSA itself.
            RSACryptoServiceProvider.UseMachineKeyStore = true;
            byte[] firstDigest, secondDigest, secondFallback, thirdDigest, thirdFallback, fourthDigest, fourthFallback, finalDigest;
            // The digest must have at least 16 bytes, because indices up to 15 are read across the
            // slots. A shorter one throws IndexOutOfRangeException.
            if( useFirst ){firstDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueA()));
            result += firstDigest[3].ToString(Lookup.GetString(-986660920^-986664876));
            // When the first slot is off, result starts as a fixed string from Lookup rather than
            // staying empty. This gives the later fallback digests a defined input.
            result += firstDigest[11].ToString(Lookup.GetString(1160185124>>1^580095246))+Lookup.GetString(-2121175069^-2121179019);} else result = Lookup.GetString(-499363667^-499359991);
            if( useSecond ){ secondDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueF()));
            result += secondDigest[3].ToString(Lookup.GetString(-1342810245^-1342809881));
            // An unselected slot hashes the text accumulated so far and takes bytes 15 and 7. That
            // way the slot still adds characters, but they depend only on the earlier slots. With
            // all flags off, the whole output comes from Lookup strings and chained digests, and
            // no GetValue call is made.
            result += secondDigest[11].ToString(Lookup.GetString(-1435057848^-1435054380))+Lookup.GetString(1136769498^1136768588);} else { secondFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += secondFallback[15].ToString(Lookup.GetString(2045399092^2045403048));
            result += secondFallback[7].ToString(Lookup.GetString(722656458^722654038))+Lookup.GetString(1825704692^1825703266);}
            if( useThird ){ thirdDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueG()));
            result += thirdDigest[3].ToString(Lookup.GetString(498565350^498569082));
            // The third slot's fallback reads bytes 2 and 14, and the fourth slot's fallback reads
            // bytes 1 and 9. Because each slot reads different positions, the output changes
            // depending on which slot was skipped.
            result += thirdDigest[11].ToString(Lookup.GetString(1819454609^1819452173))+Lookup.GetString(unchecked(1636888935+1605041095)^-1053039944);} else { thirdFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += thirdFallback[2].ToString(Lookup.GetString(-1077851553>>3^-134732073));
            result += thirdFallback[14].ToString(Lookup.GetString(-499363667^-499359951))+Lookup.GetString(1587287444^1587288578);}
            if( useFourth ){ fourthDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueI()));
            result += fourthDigest[3].ToString(Lookup.GetString(-1342810245^-1342809881));
            result += fourthDigest[11].ToString(Lookup.GetString(1868307775^1868305059))+Lookup.GetString(-1151978319^-1151976665);} else { fourthFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += fourthFallback[1].ToString(Lookup.GetString(-817473377^-817473789));
            result += fourthFallback[9].ToString(Lookup.GetString(1951886063^1951884659))+Lookup.GetString(-1622461734^-1622459060);}
            // The closing digest covers everything built so far. Its bytes 1 and 9 are appended
            // with no separator after them, which ties the tail to the whole string.
            finalDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += finalDigest[1].ToString(Lookup.GetString(-1331827543^-1331829963));
            result += finalDigest[9].ToString(Lookup.GetString(-1651111760^-1651112148));
            return result;
        }
        /// <summary>
        /// Same chaining scheme as ComposeDigestLabelOne, but with its own format and separator
        /// keys, and with GetValueJ in the fourth slot.
        /// </summary>
        internal static string ComposeDigestLabelTwo ( bool useFirst ,bool useSecond ,bool useThird ,bool useFourth )
        {
            string result = "";
            RSACryptoServiceProvider.UseMachineKeyStore = true;
            byte[] firstDigest, secondDigest, secondFallback, thirdDigest, thirdFallback, fourthDigest, fourthFallback, finalDigest;
            if( useFirst ){firstDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueA()));
            result += firstDigest[3].ToString(Lookup.GetString(-2080814171^-2080816071));
            // The fixed start string used when the first slot is off comes from a different key
            // than in ComposeDigestLabelOne.
            result += firstDigest[11].ToString(Lookup.GetString(-1651111760^-1651112148))+Lookup.GetString(477288490^477288380);} else result = Lookup.GetString(~-1042616453^1042620192);
            if( useSecond ){ secondDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueF()));
            result += secondDigest[3].ToString(Lookup.GetString(722656458^722654038));
            result += secondDigest[11].ToString(Lookup.GetString(-1331827543^-1331829963))+Lookup.GetString(-1992266113^-1992269335);} else { secondFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += secondFallback[15].ToString(Lookup.GetString(722656458^722654038));
            result += secondFallback[7].ToString(Lookup.GetString(-2080814171^-2080816071))+Lookup.GetString(556501007^556500889);}
            if( useThird ){ thirdDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueG()));
            result += thirdDigest[3].ToString(Lookup.GetString(527865681<<1^1055727934));
            result += thirdDigest[11].ToString(Lookup.GetString(-128403214^-128403602))+Lookup.GetString(443587000^443586094);} else { thirdFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += thirdFallback[2].ToString(Lookup.GetString(15674917<<6^1003194076));
            result += thirdFallback[14].ToString(Lookup.GetString(475773072^475772684))+Lookup.GetString(556501007^556500889);}
            // The fourth selected value is J here, where ComposeDigestLabelOne uses I, Three uses
            // K and Four uses L.
            if( useFourth ){ fourthDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueJ()));
            result += fourthDigest[3].ToString(Lookup.GetString(-817473377^-817473789));
            result += fourthDigest[11].ToString(Lookup.GetString(728555133^728551905))+Lookup.GetString(-1582866903+909218007^-673652586);} else { fourthFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += fourthFallback[1].ToString(Lookup.GetString(-52950476^-52951640));
            result += fourthFallback[9].ToString(Lookup.GetString(-1749469899<<6^-296926500))+Lookup.GetString(1161040609-424867169^736170518);}
            finalDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += finalDigest[1].ToString(Lookup.GetString(-963219466+1757337628^794118030));
            result += finalDigest[9].ToString(Lookup.GetString(1798502525^1798502369));
            return result;
        }
        /// <summary>
        /// Same chaining scheme and byte positions, with its own format and separator keys and
        /// GetValueK in the fourth slot.
        /// </summary>
        internal static string ComposeDigestLabelThree ( bool useFirst ,bool useSecond ,bool useThird ,bool useFourth )
        {
            string result = "";
            RSACryptoServiceProvider.UseMachineKeyStore = true;
            byte[] firstDigest, secondDigest, secondFallback, thirdDigest, thirdFallback, fourthDigest, fourthFallback, finalDigest;
            if( useFirst ){firstDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueA()));
            result += firstDigest[3].ToString(Lookup.GetString(-1126703732^-123340355^1148332973));
            result += firstDigest[11].ToString(Lookup.GetString(1261230826^1261229430))+Lookup.GetString(-384924118<<2^-1539696834);} else result = Lookup.GetString(63824315^63827487);
            if( useSecond ){ secondDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueF()));
            result += secondDigest[3].ToString(Lookup.GetString(1496965930^1496968374));
            result += secondDigest[11].ToString(Lookup.GetString(-1366239628-222769927^-1589007119))+Lookup.GetString(728555133^728551915);} else { secondFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += secondFallback[15].ToString(Lookup.GetString(787395313^787397997));
            result += secondFallback[7].ToString(Lookup.GetString(722656458^722654038))+Lookup.GetString(477288490^477288380);}
            if( useThird ){ thirdDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueG()));
            result += thirdDigest[3].ToString(Lookup.GetString(-537751470>>4^-33610087));
            result += thirdDigest[11].ToString(Lookup.GetString(1825704692^1825703272))+Lookup.GetString(-985078449^-985077031);} else { thirdFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += thirdFallback[2].ToString(Lookup.GetString(1819454609^1819452173));
            result += thirdFallback[14].ToString(Lookup.GetString(-187823129^1030371356^-911983513))+Lookup.GetString(1686078446^1686080632);}
            // In this method, the selected and fallback branches of the fourth slot pass the same
            // separator key.
            if( useFourth ){ fourthDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueK()));
            result += fourthDigest[3].ToString(Lookup.GetString(1105886790- -487979594^1593865996));
            result += fourthDigest[11].ToString(Lookup.GetString(1224066265^2084695198^884221915))+Lookup.GetString(1276429125+-717974255^558454720);} else { fourthFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += fourthFallback[1].ToString(Lookup.GetString(1798502525^1798502369));
            result += fourthFallback[9].ToString(Lookup.GetString(unchecked(-939877896+-1770012333)^1585075415))+Lookup.GetString(1276429125+-717974255^558454720);}
            finalDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += finalDigest[1].ToString(Lookup.GetString(-1048455806^-1048454626));
            result += finalDigest[9].ToString(Lookup.GetString(398494909^1191119190^1363118711));
            return result;
        }
        /// <summary>
        /// Same chaining scheme and byte positions, with its own keys and GetValueL in the fourth
        /// slot.
        /// </summary>
        internal static string ComposeDigestLabelFour ( bool useFirst ,bool useSecond ,bool useThird ,bool useFourth )
        {
            string result = "";
            RSACryptoServiceProvider.UseMachineKeyStore = true;
            byte[] firstDigest, secondDigest, secondFallback, thirdDigest, thirdFallback, fourthDigest, fourthFallback, finalDigest;
            if( useFirst ){firstDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueA()));
            result += firstDigest[3].ToString(Lookup.GetString(426525751^426527659));
            result += firstDigest[11].ToString(Lookup.GetString(-544796747^-544800727))+Lookup.GetString(1261230826^1261229436);} else result = Lookup.GetString(-1048455806^-1048454618);
            if( useSecond ){ secondDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueF()));
            result += secondDigest[3].ToString(Lookup.GetString(1271639119^1271636947));
            result += secondDigest[11].ToString(Lookup.GetString(-985078449^-985077037))+Lookup.GetString(492532445^492535115);} else { secondFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += secondFallback[15].ToString(Lookup.GetString(-606217866^1407943171^-2009705239));
            result += secondFallback[7].ToString(Lookup.GetString(-2121175069^-2121179009))+Lookup.GetString(1161040609-424867169^736170518);}
            if( useThird ){ thirdDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueG()));
            result += thirdDigest[3].ToString(Lookup.GetString(443587000^443586084));
            result += thirdDigest[11].ToString(Lookup.GetString(722656458^722654038))+Lookup.GetString(49725141-1247387338^-1197658211);} else { thirdFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += thirdFallback[2].ToString(Lookup.GetString(722656458^722654038));
            result += thirdFallback[14].ToString(Lookup.GetString(190622909^190620449))+Lookup.GetString(-384924118<<2^-1539696834);}
            if( useFourth ){ fourthDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(GetValueL()));
            result += fourthDigest[3].ToString(Lookup.GetString(~-1628330932^1628329007));
            result += fourthDigest[11].ToString(Lookup.GetString(28909154>>2^7227396))+Lookup.GetString(15674917<<6^1003194070);} else { fourthFallback = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += fourthFallback[1].ToString(Lookup.GetString(1801767439-2066608526^-264841443));
            result += fourthFallback[9].ToString(Lookup.GetString(-1439651340^-1439652248))+Lookup.GetString(1271639119^1271636953);}
            // As in the other digest composers, the final two bytes come from a digest of the
            // complete string. Changing any earlier format, separator or byte index therefore
            // changes this tail as well.
            finalDigest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(result));
            result += finalDigest[1].ToString(Lookup.GetString(340552801^340550653));
            result += finalDigest[9].ToString(Lookup.GetString(-1511682835^-1511685263));
            return result;
        }
    }
}
