/*
 * Static extension helpers for the game: list conversions, UI item creation through ItemsFactory,
 * number and time formatting, rich-text markup, transform searches, and random picks. The number
 * formatters share one loop that peels off three digits at a time with `% 1000`. That loop uses a
 * comma as the separator when the system language is English and a space otherwise. The time
 * formatters get their unit labels from GetLocatizedInclination, which uses Translate; Translate
 * returns the bare key when no localization service exists. The GetRnd/GetRandom family shares the
 * lazily created `rnd`, while the RandomElement helpers use UnityEngine.Random. Int and Str read
 * loosely typed `object[]` parameter packs through Get<T>, which searches by runtime type.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using CyreLor.UI;
using CyreLor.Localization;

namespace CyreLor {
    public static class ExtensionMethods {
        /// <summary>
        /// Shared generator for GetRnd, GetRndF, GetRandom and GetRandomF. It stays null until
        /// InitRandom creates it, and each of those helpers calls InitRandom before use. The field
        /// is public, so assigning it elsewhere replaces the sequence all of them draw from.
        /// </summary>
        public static System.Random rnd;
        /// <summary>
        /// Casts every element through object to T, so an element that is not a T throws
        /// InvalidCastException. A null list throws when the foreach starts, unlike the opposite
        /// overload below, which returns an empty list.
        /// </summary>
        public static List<T> Convert<T>(this List<IReference> references) {
            List<T> list = new List<T>();
            foreach (IReference item in references) {
                list.Add((T)(object)item);
            }
            return list;
        }

        /// <summary>
        /// Widens a typed list into a fresh IReference list. A null input gives an empty list
        /// rather than null, so callers can iterate the result without checking.
        /// </summary>
        public static List<IReference> Convert<T>(this List<T> references) where T : IReference {
            List<IReference> list = new List<IReference>();
            if (references != null) {
                foreach (T item in references) {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Scales a vector down by the K factor of the registered UI instance. The UI static
        /// instance must exist when this runs.
        /// </summary>
        public static Vector3 ToUI(this Vector3 world) {
            world /= StaticType.UI.Instance<IUI>().K;
            return world;
        }

        /// <summary>
        /// Returns the camera's viewport coordinates for a world point, where the visible area
        /// spans 0 to 1 on each axis. The implicit Vector3-to-Vector2 conversion drops the depth
        /// component.
        /// </summary>
        public static Vector2 From3DToUI(this Vector3 world, IMainCamera mainCamera, IUI ui)
        {
            return mainCamera.Camera.WorldToViewportPoint(world);
        }

        /// <summary>
        /// Non-generic shortcut that asks for the base IUIItem type. All three Create overloads end
        /// in ItemsFactory.Instance.Create&lt;T&gt;.
        /// </summary>
        public static IUIItem Create(this UIItemType type, Transform root, params object[] parameters) {
            return Create<IUIItem>(type, root, parameters);
        }

        public static T Create<T>(this UIItemType type, Transform root, params object[] parameters) where T : IUIItem {
            return ItemsFactory.Instance.Create<T>(type, root, parameters);
        }

        public static T Create<T>(this Transform root, UIItemType type, params object[] parameters) where T : IUIItem {
            return ItemsFactory.Instance.Create<T>(type, root, parameters);
        }

        /// <summary>
        /// Writes the whole part of a number with thousands separators, building the string from
        /// the lowest group upward. Example with an English system language, 1005: data 5 is padded
        /// to "005", nmbr becomes 1, and data 1 equals nmbr, so it stays "1". The result is
        /// "1,005". Zero and negative inputs skip the loop and return "0".
        /// </summary>
        public static string ToFormatNumberSimple(this double number) {
            double nmbr = number;
            string res = "";

            if (nmbr > 0) {
                while (nmbr > 0) {
                    var data = nmbr % 1000;
                    // Inner groups are padded to three digits. The group equal to the remaining
                    // number is the leading one and is not padded, so no leading zeros appear.
                    var value = data >= 100 || data == nmbr ? data.ToString() : data >= 10 ? "0" + data.ToString() : "00" + data.ToString();


                    nmbr = Math.Floor(nmbr / 1000);

                    res = value + (res.IsNullOrEmpty() ? "" : (Application.systemLanguage == SystemLanguage.English ? "," : " ") + res);
                }
            }

            if (res.IsNullOrEmpty())
                res = "0";

            return res;
        }

        /// <summary>
        /// Shrinks the number by thousands until it is below 10^digits and names the step count
        /// with a suffix: k, m, b, t, then aa to ii for 5 to 13 steps. More steps than 13 leave no
        /// suffix. Example, 12345678 with digits 6: one division gives 12345.678, which truncates
        /// to 12345, so the result is "12,345k".
        /// </summary>
        public static string ToFormatNumber(this double number, int digits = 6, bool fillWithZero = false) {
            double nmbr = number;
            int denom = 0;
            while (nmbr >= Mathf.Pow(10, digits)) {
                nmbr /= 1000;
                denom++;
            }
            string add1 = "";

            switch (denom) {
                case 0: {
                        break;
                    }
                case 1: {
                        add1 = "k";
                        break;
                    }
                case 2: {
                        add1 = "m";
                        break;
                    }
                case 3: {
                        add1 = "b";
                        break;
                    }
                case 4: {
                        add1 = "t";
                        break;
                    }
                case 5: {
                        add1 = "aa";
                        break;
                    }
                case 6: {
                        add1 = "bb";
                        break;
                    }
                case 7: {
                        add1 = "cc";
                        break;
                    }
                case 8: {
                        add1 = "dd";
                        break;
                    }
                case 9: {
                        add1 = "ee";
                        break;
                    }
                case 10: {
                        add1 = "ff";
                        break;
                    }
                case 11: {
                        add1 = "gg";
                        break;
                    }
                case 12: {
                        add1 = "hh";
                        break;
                    }
                case 13: {
                        add1 = "ii";
                        break;
                    }
            }



            string res = "";

            // The fractional part is dropped here. Only a value of 1000 or more goes through the
            // grouping loop; smaller values are printed as they are.
            long number2 = (long)nmbr;

            if (number2 >= 1000) {
                while (number2 > 0) {
                    var data = number2 % 1000;
                    var value = data >= 100 || data == number2 ? data.ToString() : data >= 10 ? "0" + data.ToString() : "00" + data.ToString();

                    number2 = number2 / 1000;

                    res = value + (res.IsNullOrEmpty() ? "" : (Application.systemLanguage == SystemLanguage.English ? "," : " ") + res);
                }
            }
            else {
                res = number2.ToString();
            }

            // Example: 1500 is never divided and prints as "1,500". That is 5 characters against
            // digits 6, and 1500 > 999, so the result becomes "1,500.0".
            if (fillWithZero && res.Length < digits && number > 999) {
                res += ".0";
            }

            return res + add1;
        }

        public static string ToFormatNumber(this float number) {
            return ToFormatNumber((double)number, 6, false);
        }

        public static string ToFormatNumberFarm(this long number, int digits = 4) {
            return ToFormatNumberFarm((double)number, digits);
        }

        /// <summary>
        /// Reduces the number to a mantissa in [1, 1000) by repeated ×0.001 steps. It then cuts the
        /// mantissa to `digits` significant digits, pads it with zeros, and adds a suffix for the
        /// step count. Example, 12345678 with digits 4: two steps give 12.345678 with suffix "m".
        /// The integer part 12 has 2 digits, so the mantissa is scaled by 100, truncated to 1234,
        /// and divided back to 12.34. The output is "12.34m".
        /// </summary>
        public static string ToFormatNumberFarm(this double number, int digits = 4)
        {
            double nmbr = number;
            int denom = 0;
            double power = Math.Pow(10.0, 3.0);
            while (nmbr >= power) {
                nmbr *= 0.001;
                denom++;
            }
            string add1 = "";

            switch (denom) {
                case 0: {
                        // With no division the value is simply rounded to a whole number, and no
                        // padding follows, because that branch requires number > 999.
                        nmbr = Math.Round(nmbr);
                        add1 = "";
                        break;
                    }
                case 1: {
                        add1 = "k";
                        break;
                    }
                case 2: {
                        add1 = "m";
                        break;
                    }
                case 3: {
                        add1 = "b";
                        break;
                    }
                case 4: {
                        add1 = "t";
                        break;
                    }
                default: {
                        // Steps 5 to 30 map to doubled lowercase letters: 5 gives "aa" and 30
                        // gives "zz".
                        if (denom < 31) {
                            char symbol = (char)('a' + (denom - 5));
                            add1 = symbol.ToString() + symbol.ToString();
                        }
                        else {
                            // From 31 steps on, the suffix is an uppercase letter followed by a
                            // lowercase letter. For 31: lastChars is 26, numSymb is 26/26-1 = 0
                            // ('A'), and symb is 0 ('a'), giving "Aa". Step 32 gives "Ab".
                            int lastChars = denom - 5;
                            byte numSymb = (byte)((lastChars) / 26 - 1);
                            byte symb = (byte)((lastChars) % 26);

                            char symbol = (char)('A' + numSymb);
                            char symbol2 = (char)('a' + symb);

                            add1 = symbol.ToString() + symbol2.ToString();
                        }
                        break;
                    }
            }



            string res = "";

            long number2 = (long)nmbr;
            var numSymbols = number2.ToString().Length;
            // Truncating (not rounding) after scaling by 10^(digits - integer digit count) keeps
            // exactly `digits` significant figures. Example: 1.999 with digits 4 becomes 1.999,
            // and 1.9999 becomes 1.999.
            nmbr = (long)(nmbr * Mathf.Pow(10, digits - numSymbols));
            nmbr /= Mathf.Pow(10, digits - numSymbols);


            // double.ToString follows the current culture, so the decimal mark may be '.' or ','.
            // That is why the check below accepts either, or a space, as "already has a
            // separator".
            res = nmbr.ToString();
            var formatSymbol1 = res.Contains(",") || res.Contains(".") || res.Contains(" ");
            var length = res.Length - (formatSymbol1 ? 1 : 0);
            // Example, 1500000 with digits 4: the mantissa 1.5 prints as "1.5", which has 2
            // digits. Two zeros are appended, giving "1.500m". For 5000 the mantissa prints as "5"
            // with no mark, so "." and three zeros are added, giving "5.000k".
            if (length < digits && number > 999) {
                res += formatSymbol1 ? "" : ".";
                for (int i = 0; i < digits - length; i++) {
                    res += "0";
                }
            }

            return res + add1;
        }

        /// <summary>
        /// The cast truncates log10 toward zero, so 1234 gives 3 and 999 gives 2. Values between 0
        /// and 1 give 0 or a negative power, for example -1 for 0.05.
        /// </summary>
        public static int GetPow(this double number) {
            return (int)Mathf.Log10((float)number);
        }

        public static string ToFormatNumber(this long number) {
            return ToFormatNumber((double)number, 6, false);
        }

        public static double CurrentTime() {
            return ExtensionsBase.CurrentTime();
        }

        /// <summary>
        /// Keys entities by ID. When two entries share an ID, the later one overwrites the earlier
        /// one instead of throwing.
        /// </summary>
        public static Dictionary<int, T> ToDicrionary<T>(this T[] list) where T : IEntity {
            Dictionary<int, T> pairs = new Dictionary<int, T>();
            for (int i = 0; i < list.Length; i++) {
                pairs[list[i].ID] = list[i];
            }
            return pairs;
        }

        public static Dictionary<int, T> ToDicrionary<T>(this List<T> list) where T : IEntity {
            // Copies the list into an array first, so both overloads share the same loop.
            return ToDicrionary<T>(list.ToArray());
        }

        /// <summary>
        /// GetComponentInChildren also checks the object itself before its children. Nothing is
        /// registered when no matching component is found.
        /// </summary>
        public static void AddSubscriberFromChildren<T>(this MonoBehaviour monoBehaviour, ISender sender) where T : ISubscriber {
            T subscriber = monoBehaviour.GetComponentInChildren<T>();
            if (subscriber != null)
                sender.AddSubscriber(subscriber);
        }

        public static string GetName(this Component component) {
            // Unity's overloaded == also treats destroyed objects as null, so those print "NULL"
            // too.
            return component == null ? "NULL" : component.name;
        }

        /// <summary>
        /// Several customize types share a slot: Head and Helmet, Body and Jacket, Legs and Pants,
        /// and Extra and Bags. Any type not listed maps to WeaponSlot.None.
        /// </summary>
        public static WeaponSlot ToSlot(this CustomizeType slot) {
            switch (slot) {
                case CustomizeType.Head: return WeaponSlot.Helmet;
                case CustomizeType.Body: return WeaponSlot.Jacket;
                case CustomizeType.Extra: return WeaponSlot.Bags;
                case CustomizeType.Legs: return WeaponSlot.Pants;
                case CustomizeType.Bags: return WeaponSlot.Bags;
                case CustomizeType.Boots: return WeaponSlot.Boots;
                case CustomizeType.Glasses: return WeaponSlot.Glasses;
                case CustomizeType.Gloves: return WeaponSlot.Gloves;
                case CustomizeType.Helmet: return WeaponSlot.Helmet;
                case CustomizeType.Jacket: return WeaponSlot.Jacket;
                case CustomizeType.Neck: return WeaponSlot.Neck;
                case CustomizeType.Pants: return WeaponSlot.Pants;
                case CustomizeType.Vest: return WeaponSlot.Vest;
                default: return WeaponSlot.None;
            }
        }

        /// <summary>
        /// Not an exact inverse of ToSlot. Helmet returns CustomizeType.Helmet, never Head, so Head
        /// → Helmet → Helmet does not get back to Head.
        /// </summary>
        public static CustomizeType ToType(this WeaponSlot slot) {
            switch (slot) {
                case WeaponSlot.Bags: return CustomizeType.Bags;
                case WeaponSlot.Boots: return CustomizeType.Boots;
                case WeaponSlot.Glasses: return CustomizeType.Glasses;
                case WeaponSlot.Gloves: return CustomizeType.Gloves;
                case WeaponSlot.Helmet: return CustomizeType.Helmet;
                case WeaponSlot.Jacket: return CustomizeType.Jacket;
                case WeaponSlot.Neck: return CustomizeType.Neck;
                case WeaponSlot.Pants: return CustomizeType.Pants;
                case WeaponSlot.Vest: return CustomizeType.Vest;
                default: return CustomizeType.None;
            }
        }

        /// <summary>
        /// Lists each entry as "[index]value (runtime type)" on its own line. GetType is called on
        /// every entry, so the array must not hold nulls.
        /// </summary>
        public static string ToStringDebug(this object[] parameters) {
            string ret = "\n";
            for (int i = 0; i < parameters.Length; i++) {
                ret += "[" + i + "]" + parameters[i] + " (" + parameters[i].GetType() + ")\n";
            }
            return ret;
        }

        public static string ToStringDebug<T>(this List<T> list) {
            string ret = "\n";
            for (int i = 0; i < list.Count; i++) {
                ret += "[" + i + "]" + list[i] + " (" + list[i].GetType() + ")\n";
            }
            return ret;
        }

        /// <summary>
        /// Returns a path-style segment that ends in a slash. Item types not listed give "None/".
        /// </summary>
        public static string GetTypeName(this ItemShopType item) {
            switch (item) {
                case ItemShopType.ItemGrenade: return "Grenade/";
                case ItemShopType.ItemTurret: return "Turret/";
                case ItemShopType.ItemConsumable: return "Consumable/";
                case ItemShopType.ItemPrimary: return "Primary/";
                case ItemShopType.ItemSecondary: return "Secondary/";
                case ItemShopType.ItemVest: return "Body/";
                case ItemShopType.ItemBags: return "Belt/";
                case ItemShopType.ItemHelmet: return "Hat/";
                default: return "None/";
            }
        }

        /// <summary>
        /// SetParent keeps the world pose, but the lines after it overwrite scale, position and
        /// rotation. The final local pose is therefore exactly the arguments given, whatever the
        /// object's previous placement. The default localEuler is a zero rotation.
        /// </summary>
        public static void SetParent(this Transform transform, Transform parent, Vector3 localPosition, Vector3 localEuler = new Vector3()) {
            transform.SetParent(parent);
            transform.localScale = Vector3.one;
            transform.localPosition = localPosition;
            transform.localEulerAngles = localEuler;
        }

        public static void SetParentEmpty(this Transform transform, Transform parent) {
            SetParent(transform, parent, Vector3.zero);
        }
        
        /// <summary>
        /// Falls back to the key itself when no localization service is registered or the key has
        /// no entry. Callers therefore always get a non-null string for a non-null key.
        /// </summary>
        public static string Translate(this string key) {
            if (!StaticType.Localization.Exists())
                return key;

            string translate = key;
            if (!StaticType.Localization.Instance<ILocalization>().TryLocalize(key, out translate))
                return key;

            return translate;
        }

        /// <summary>
        /// Thin wrappers that let a SaveKey read and write itself through Saves. Each Get overload
        /// passes its typed default along.
        /// </summary>
        public static void Set(this SaveKey key, object value) {
            Saves.Set(key, value);
        }
        public static string Get(this SaveKey key, string defaultValue) {
            return Saves.Get(key, defaultValue);
        }
        public static int Get(this SaveKey key, int defaultValue) {
            return Saves.Get(key, defaultValue);
        }
        public static float Get(this SaveKey key, float defaultValue) {
            return Saves.Get(key, defaultValue);
        }

        /// <summary>
        /// Lower-cases the enum name, for example to use it as a color name in markup.
        /// </summary>
        public static string ToStringColor(this RichColor color) {
            return color.ToString().ToLower();
        }

        /// <summary>
        /// Only MusicVolume has a unit suffix; every other setting gets an empty string.
        /// </summary>
        public static string Suffix(this SettingName setting) {
            switch (setting) {
                case SettingName.MusicVolume: return "%";
            }
            return "";
        }

        /// <summary>
        /// Shows H:MM:SS only when there is at least one hour. Example: 3725 gives hours 1, minutes
        /// 125/60 = 2 and seconds 5, printed as "01:02:05". 125 gives "02:05". Hours are not
        /// wrapped into days.
        /// </summary>
        public static string ToTime(this int value) {
            int hours = value / 3600;
            int minutes = (value - hours * 3600) / 60;
            int seconds = value % 60;

            return (hours > 0 ? hours.TimeFormat() + ":" : "") + minutes.TimeFormat() + ":" + seconds.TimeFormat();
        }

        /// <summary>
        /// Shows only the two largest units, with localized labels. Example: 90061 gives days 1 and
        /// hours (90061-86400)/3600 = 1, printed as "1" + label_days + " 1" + label_hours. Minutes
        /// and seconds are zero-padded; days and hours are not.
        /// </summary>
        public static string ToTimeFull(this int value) {
            int days = value / 3600 / 24;
            int hours = (value - days * 3600 * 24) / 3600;
            int minutes = (value - days * 3600 * 24 - hours * 3600) / 60;
            int seconds = value % 60;

            if (days > 0) {
                return days + Translate("label_days") + " " + hours + Translate("label_hours");
            }
            else if (hours > 0) {
                return hours + Translate("label_hours") + " " + minutes.TimeFormat() + Translate("label_minutes");
            }
            else {
                return minutes + Translate("label_minutes") + " " + seconds.TimeFormat() + Translate("label_seconds");
            }
        }

        /// <summary>
        /// Pads single digits to two characters, for example 7 to "07".
        /// </summary>
        public static string TimeFormat(this int value) {
            return value < 10 ? "0" + value : value.ToString();
        }

        /// <summary>
        /// The casts truncate fractions, so 59.9 seconds shows as 59.
        /// </summary>
        public static string ToTime(this float value) {
            return ToTime((int)value);
        }

        public static string ToTime(this double value) {
            return ToTime((int)value);
        }

        public static string ToTimeFull(this double value) {
            return ToTimeFull((int)value);
        }

        public static List<T> ToList<T>(this T[] array) {
            return new List<T>(array);
        }

        /// <summary>
        /// Only RGB is written; alpha is ignored. Channels are expected in 0..1 and are truncated,
        /// so (1, 0.5, 0) gives 255, 127, 0 and then "#FF7F00".
        /// </summary>
        public static string ToHex(this Color color) {
            return "#" + ((int)(color.r * 255)).ToString("X2") + ((int)(color.g * 255)).ToString("X2") + ((int)(color.b * 255)).ToString("X2");
        }

        /// <summary>
        /// Here power counts trailing zeros. With power 2, 1234 becomes 12.34, which rounds to 12
        /// and gives 1200. Mathf.Round sends exact halves to the even neighbour.
        /// </summary>
        public static int Round(this int value, int power) {
            int decimals = (int)Mathf.Pow(10, power);
            return (int)Mathf.Round((value / (float)decimals)) * decimals;
        }

        /// <summary>
        /// Here power counts decimal places, the opposite of the int overload. Example: 3.14159
        /// with power 2 becomes 314.159, which rounds to 314 and gives 3.14.
        /// </summary>
        public static float Round(this float value, int power) {
            float decimals = Mathf.Pow(10, power);
            return Mathf.Round(value * decimals) / decimals;
        }

        public static double Round(this double value, int power) {
            double decimals = Math.Pow(10, power);
            return Math.Round(value * decimals) / decimals;
        }

        /// <summary>
        /// Zero-padded 24-hour HH:MM:SS of the time of day; the date part is ignored.
        /// </summary>
        public static string GetTimeString(this DateTime dateTime) {
            return (dateTime.Hour < 10 ? "0" : "") + dateTime.Hour + ":" + (dateTime.Minute < 10 ? "0" : "") + dateTime.Minute + ":" + (dateTime.Second < 10 ? "0" : "") + dateTime.Second;
        }

        /// <summary>
        /// Joins elements from startIndex on, each prefixed with a newline. maxCount -1 means all
        /// remaining elements. Example: 8 elements with the defaults give elements 5, 6 and 7. A
        /// startIndex past the end makes the bound negative, so the result is "".
        /// </summary>
        public static string Concat(this string[] value, int startIndex = 5, int maxCount = -1) {
            if (value == null) return "";

            string ret = "";
            if (maxCount == -1) maxCount = value.Length;
            for (int i = startIndex; i < startIndex + Mathf.Min(maxCount, value.Length - startIndex); i++) {
                ret += "\n" + value[i];
            }
            return ret;
        }

        public static string GetName<T>(this T target) where T : UnityEngine.Object {
            if (target == null) return "NULL";
            return target.name;
        }

        /// <summary>
        /// Angle from v1 to v2 in degrees, in (-180, 180]. The sign comes from the triple product
        /// with n. Example: v1 (1,0,0), v2 (0,0,1) and n (0,1,0) give a cross product of (0,-1,0),
        /// a dot product with n of -1 and a plain dot of 0. atan2(-1, 0) is -90.
        /// </summary>
        public static float AngleSigned(this Vector3 v1, Vector3 v2, Vector3 n) {
            return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * 180 / Mathf.PI;
        }

        /// <summary>
        /// Transform.Find only looks at direct children. Once a level has a match, only that first
        /// match is kept and none of that level's subtrees are searched. Deeper matches are
        /// gathered only below levels without a direct match. A null root gives an empty list.
        /// </summary>
        public static List<Transform> FindRecursivelyArray(this Transform transform, string name) {
            if (transform == null)
                return new List<Transform>();

            List<Transform> childs = new List<Transform>();

            Transform child = transform.Find(name);
            if (child != null) {
                childs.Add(child);
            }
            else {
                foreach (Transform item in transform) {
                    childs.AddRange(FindRecursivelyArray(item, name));
                }
            }

            return childs;
        }

        /// <summary>
        /// Depth-first search that checks a node's direct children before descending, and returns
        /// the first match or null. The root must not be null.
        /// </summary>
        public static Transform FindRecursively(this Transform transform, string name) {
            Transform child = transform.Find(name);
            if (child == null) {
                foreach (Transform item in transform) {
                    child = item.FindRecursively(name);
                    if (child != null) {
                        break;
                    }
                }
            }
            return child;
        }

        /// <summary>
        /// Reuses an existing component when there is one, so calling this repeatedly never adds
        /// duplicates.
        /// </summary>
        public static T GetOrAdd<T>(this GameObject gameObject) where T : Component {
            T t = gameObject.GetComponent<T>();
            if (t == null) {
                t = gameObject.AddComponent<T>();
            }
            return t;
        }

        /// <summary>
        /// Walks the enumerator once to count its items, rewinds it with Reset, then steps forward
        /// a random 1..length times. The enumerator must support Reset; iterator-method enumerators
        /// throw NotSupportedException there.
        /// </summary>
        public static T RandomElement<T>(this IEnumerator<T> collection) {
            if (collection == null)
                return default(T);

            int length = 0;
            while (collection.MoveNext()) length++;
            if (length == 0)
                return default(T);

            collection.Reset();
            // Range with int bounds excludes the maximum, so for 3 items rnd is 1, 2 or 3. The
            // item landed on after that many MoveNext calls is at index rnd-1.
            int rnd = UnityEngine.Random.Range(1, length + 1);
            while (rnd > 0 && collection.MoveNext()) rnd--;

            return collection.Current;
        }

        /// <summary>
        /// Weighted pick. The weight list is padded with 10s or trimmed at the end to match the
        /// item count, and the caller's list is changed in place. With no weights, the first three
        /// items get 200, 100 and 50.
        /// </summary>
        public static T RandomWeightElement<T>(this List<T> parameters, List<int> weights = null) {
            if (parameters == null || parameters.Count == 0)
                return default(T);

            if (weights == null) {
                weights = new List<int>() { 200, 100, 50 };
            }

            int d = parameters.Count - weights.Count;
            if (d > 0) {
                for (int i = 0; i < d; i++) {
                    weights.Add(10);
                }
            }
            else {
                for (int i = 0; i < -d; i++) {
                    weights.RemoveAt(weights.Count - 1);
                }
            }

            int sum = 0;
            for (int i = 0; i < weights.Count; i++) {
                sum += weights[i];
            }

            // Weights are subtracted from the total in order, and the first index whose remaining
            // total is at or below the roll wins. With the defaults the sum is 350. Item 0 wins on
            // rolls 150..349, item 1 on 50..149 and item 2 on 0..49, in proportion to the weights.
            // If all weights are zero, the roll is 0 and the first item is returned.
            int result = UnityEngine.Random.Range(0, sum);
            for (int i = 0; i < weights.Count; i++) {
                sum -= weights[i];
                if (sum <= result) {
                    return parameters[i];
                }
            }
            return parameters[UnityEngine.Random.Range(0, parameters.Count)];
        }

        /// <summary>
        /// Both overloads return default for null or empty input. The exclusive upper bound of
        /// Range keeps the index inside the collection.
        /// </summary>
        public static T RandomElement<T>(this List<T> parameters) {
            if (parameters == null || parameters.Count == 0)
                return default(T);

            return parameters[UnityEngine.Random.Range(0, parameters.Count)];
        }

        public static T RandomElement<T>(this T[] parameters) {
            if (parameters == null || parameters.Length == 0)
                return default(T);

            return parameters[UnityEngine.Random.Range(0, parameters.Length)];
        }

        /// <summary>
        /// Groups with a space regardless of language. Example: 1002003 gives "1 002 003". Values
        /// below 1000, including negatives, are returned unformatted.
        /// </summary>
        public static string FormatNumber(this long value) {
            if (value < 1000)
                return value.ToString();

            string res = "";

            while (value > 0) {
                long data = value % 1000;
                var v = value < 1000 ? data.ToString() : data >= 100 ? data.ToString() : data >= 10 ? "0" + data.ToString() : "00" + data.ToString();

                if (res.IsNullOrEmpty()) {
                    res = v;
                }
                else {
                    res = v + " " + res;
                }

                value /= 1000;
            }

            return res;
        }

        /// <summary>
        /// Wraps the text in a rich-text color tag. The Color overload builds the hex code with
        /// ToHex; the string overload inserts the given text as-is.
        /// </summary>
        public static string Color(this string need, Color color) {
            return "<color=" + color.ToHex() + ">" + need + "</color>";
        }

        public static string Color(this string need, string color) {
            return "<color=" + color + ">" + need + "</color>";
        }

        /// <summary>
        /// Parses "key:value" pairs separated by ';'. Keys are case-insensitive and unknown keys
        /// are ignored. A key repeated in the format makes Dictionary.Add throw ArgumentException.
        /// A recognized key with no ':' value fails on data[1].
        /// </summary>
        public static string FormatString(this string need, string format) {
            Dictionary<TextParameter, string> dictionary = new Dictionary<TextParameter, string>();
            foreach (var pair in format.Split(';')) {
                var data = pair.Split(':');
                if (data[0].ToLower() == "color") {
                    dictionary.Add(TextParameter.Color, data[1]);
                }
                if (data[0].ToLower() == "size") {
                    dictionary.Add(TextParameter.Size, data[1]);
                }
                if (data[0].ToLower() == "style") {
                    dictionary.Add(TextParameter.Style, data[1]);
                }
            }

            return need.FormatString(dictionary);
        }

        /// <summary>
        /// Colour is applied innermost, then size, then each comma-separated style tag in order,
        /// each wrapping the previous result. Example: "Hi" with color red and style "b,i" becomes
        /// "&lt;i&gt;&lt;b&gt;&lt;color=red&gt;Hi&lt;/color&gt;&lt;/b&gt;&lt;/i&gt;".
        /// </summary>
        public static string FormatString(this string need, Dictionary<TextParameter, string> parameters) {
            string result = need;
            if (parameters.ContainsKey(TextParameter.Color)) {
                result = string.Format("<color={0}>{1}</color>", parameters[TextParameter.Color], result);
            }
            if (parameters.ContainsKey(TextParameter.Size)) {
                result = string.Format("<size={0}>{1}</size>", parameters[TextParameter.Size], result);
            }
            if (parameters.ContainsKey(TextParameter.Style)) {
                string[] data = parameters[TextParameter.Style].Split(',');
                for (int i = 0; i < data.Length; i++) {
                    result = string.Format("<{0}>{1}</{0}>", data[i], result);
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the layer to the object and, recursively, to every descendant. A null object
        /// does nothing.
        /// </summary>
        public static void SetLayer(this GameObject gameObject, int layer) {
            if (gameObject == null)
                return;

            gameObject.layer = layer;
            foreach (Transform item in gameObject.transform) {
                item.gameObject.SetLayer(layer);
            }
        }

        /// <summary>
        /// Returns the index-th non-null entry whose runtime type fits T, or default(T) when there
        /// are fewer matches. Example: on {1, "a", 2}, Get&lt;int&gt;(1) skips the string and
        /// returns 2. The array itself must not be null.
        /// </summary>
        public static T Get<T>(this object[] parameters, int index = 0) {
            T result = default(T);

            int count = -1;
            Type tt = typeof(T);
            Type type = tt;

            for (int i = 0; i < parameters.Length; i++) {
                if (parameters[i] == null)
                    continue;

                var t = parameters[i].GetType();

                if (type.IsAssignableFrom(t) || t.IsSubclassOf(tt)) {
                    count++;
                    if (count == index) {
                        result = (T)parameters[i];
                        break;
                    }
                }
            }
            return result;
        }

        public static string StringFormat(this string format, params object[] args) {
            return string.Format(format, args);
        }

        /// <summary>
        /// Shortcuts for the first int (0 when absent) and the first string (null when absent) in a
        /// parameter pack.
        /// </summary>
        public static int Int(this object[] parameters) {
            return parameters.Get<int>();
        }

        public static string Str(this object[] parameters) {
            return parameters.Get<string>();
        }

        /// <summary>
        /// The list must not be empty, because rnd.Next(0) returns 0 and list[0] would then be out
        /// of range.
        /// </summary>
        public static T GetRnd<T>(this List<T> list) {
            InitRandom();

            return list[rnd.Next(list.Count)];
        }
        /// <summary>
        /// Returns a value in [0, val), with the sign flipped half the time when bothSignes is set.
        /// A val of 0 gives 0, and a negative val makes Next throw.
        /// </summary>
        public static int GetRnd(this int val, bool bothSignes = false)
        {
            InitRandom();

            return rnd.Next(val) * (bothSignes ? (rnd.Next(2) == 0 ? -1 : 1) : 1);
        }
        /// <summary>
        /// Same scheme as the int version, but continuous, in [0, val), optionally negated.
        /// </summary>
        public static float GetRndF(this float val, bool bothSignes = false)
        {
            InitRandom();

            return (float)rnd.NextDouble() * val * (bothSignes ? (rnd.Next(2) == 0 ? -1 : 1) : 1);
        }
        /// <summary>
        /// The upper bound is exclusive, so GetRandom(5, 8) returns 5, 6 or 7.
        /// </summary>
        public static int GetRandom(int from, int to)
        {
            return from + GetRandom(to - from);
        }
        public static int GetRandom(this int val, bool bothSignes = false)
        {
            InitRandom();

            return rnd.Next(val) * (bothSignes ? (rnd.Next(2) == 0 ? -1 : 1) : 1);
        }
        public static bool _50x50()
        {
            return GetRandom(2) == 0;
        }
        public static int GetNegative_50x50(int val)
        {
            return _50x50() ? -val : val;
        }
        public static float GetRandomF(this float val, bool bothSignes = false)
        {
            InitRandom();

            return (float)rnd.NextDouble() * val * (bothSignes ? (rnd.Next(2) == 0 ? -1 : 1) : 1);
        }

        /// <summary>
        /// Picks an index from [max(minIndex, 0), min(maxIndex, Count)), where maxIndex is
        /// exclusive. Example: Count 10, minIndex 2 and maxIndex 5 give index 2, 3 or 4. With
        /// remove set, List.Remove drops the first equal element, which can be an earlier duplicate
        /// rather than the slot that was picked.
        /// </summary>
        public static T GetAtRandom<T>(this List<T> list, int minIndex = 0, int maxIndex = int.MaxValue, bool remove = false)
        {
            if (list.Count == 0) return default(T);

            if (minIndex > list.Count || maxIndex < 0) return default(T);

            int maxNum = Mathf.Min(maxIndex, list.Count);
            int minNum = Mathf.Max(minIndex, 0);

            int rand = GetRandom(maxNum - minNum);

            T item = list[minNum + rand];
            if (remove) list.Remove(item);
            return item;
        }

        /// <summary>
        /// Creates the shared generator once, seeded with the millisecond component of the current
        /// time (0 to 999). Later calls keep the same instance.
        /// </summary>
        public static void InitRandom() {
            if (rnd == null) {
                rnd = new System.Random(System.DateTime.Now.Millisecond);
            }
        }

        /// <summary>
        /// Color is a struct, so this returns a changed copy; callers must assign the result.
        /// </summary>
        public static Color SetAlpha(this Color color, float a) {
            return new Color(color.r, color.g, color.b, a);
        }

        public static string GetTimeString(this long value, int periodsCount = 4, bool shortening = false, bool showZeros = false, bool alwaysTwoDigits = true, bool dots = false, bool secondsOnly = false, bool spaceAfterNumber = false) {
            return GetTimeString((int)value, periodsCount, shortening, showZeros, alwaysTwoDigits, dots, secondsOnly, spaceAfterNumber);
        }

        /// <summary>
        /// Splits seconds into days, hours, minutes and seconds, and labels each with a localized
        /// plural form. periodsCount picks which units appear: 1 shows only the largest non-zero
        /// unit, and 4 shows everything from the largest non-zero unit down. A periodsCount outside
        /// 1..4 gives an empty string, and negative input gives "&lt;0".
        /// </summary>
        public static string GetTimeString(this int value, int periodsCount = 4, bool shortening = false, bool showZeros = false, bool alwaysTwoDigits = true, bool dots = false, bool secondsOnly = false, bool spaceAfterNumber = false) {
            if (value < 0) return "<0";

            int days = value / 86400;           //Кол-во дней осталось
            int minus = value - days * 86400;   //Время за минусом дней
            int hours = minus / 3600;           //Кол-во часов осталось
            minus = minus - hours * 3600;       //Время за минусом часов
            int minutes = minus / 60;           //Кол-во минут осталось
            int seconds = (minus - minutes * 60) % 60;

            // Puts the whole value into seconds. All other units are then zero, and only the modes
            // that always show seconds still print anything.
            if (secondsOnly) {
                days = 0;
                hours = 0;
                minutes = 0;
                seconds = value;
            }

            string daysStr = GetLocatizedInclination(days, "days", false);
            string hoursStr = GetLocatizedInclination(hours, "hours", false);
            string minutesStr = GetLocatizedInclination(minutes, "minutes", false);
            string secondsStr = GetLocatizedInclination(seconds, "seconds", false);

            // Shortening keeps only the first character of each localized label, plus a dot when
            // dots is set.
            if (shortening) {
                daysStr = daysStr[0].ToString() + (dots ? "." : "");
                hoursStr = hoursStr[0].ToString() + (dots ? "." : "");
                minutesStr = minutesStr[0].ToString() + (dots ? "." : "");
                secondsStr = secondsStr[0].ToString() + (dots ? "." : "");
            }

            if (spaceAfterNumber) {
                daysStr = " " + daysStr;
                hoursStr = " " + hoursStr;
                minutesStr = " " + minutesStr;
                secondsStr = " " + secondsStr;
            }

            daysStr = days + daysStr;
            hoursStr = (hours > 9 || !alwaysTwoDigits ? hours.ToString() : "0" + hours) + hoursStr;
            minutesStr = (minutes > 9 || !alwaysTwoDigits ? minutes.ToString() : "0" + minutes) + minutesStr;
            secondsStr = (seconds > 9 || !alwaysTwoDigits ? seconds.ToString() : "0" + seconds) + secondsStr;

            bool l1 = false;
            bool l2 = false;
            bool l3 = false;
            bool l4 = false;

            switch (periodsCount) {
                case 1: {
                        l1 = days > 0;
                        l2 = !l1 && hours > 0;
                        l3 = !l1 && !l2 && minutes > 0;
                        l4 = !l1 && !l2 && !l3 && seconds > 0;
                        break;
                    }
                // Two units: days and hours when there are days, hours and minutes when there are
                // hours, otherwise minutes and seconds. In that last case minutes appear only when
                // non-zero or showZeros is set.
                case 2: {
                        l1 = days > 0;
                        l2 = l1 || hours > 0;
                        l3 = (l2 && !l1 || !l2 && minutes > 0 || !l2 && showZeros);
                        l4 = !l2;
                        break;
                    }
                // Three units: days, hours and minutes when there are days, otherwise hours,
                // minutes and seconds. Minutes always appear once hours do, and showZeros forces
                // hours to appear.
                case 3: {
                        l1 = days > 0;
                        l2 = l1 || hours > 0 || showZeros;
                        l3 = l1 || l2 || minutes > 0 || showZeros;
                        l4 = !l1;
                        break;
                    }
                // Seconds always appear. Each larger unit appears when it or a larger unit is
                // non-zero, and showZeros forces all four.
                case 4: {
                        l1 = days > 0 || showZeros;
                        l2 = l1 || hours > 0 || showZeros;
                        l3 = l1 || l2 || minutes > 0 || showZeros;
                        l4 = true;
                        break;
                    }
            }
            string result = "";

            if (l1) {
                result += daysStr + " ";
            }
            if (l2) {
                result += hoursStr + " ";
            }
            if (l3) {
                result += minutesStr + " ";
            }
            if (l4) {
                result += secondsStr;
            }
            return result;
        }

        /// <summary>
        /// Chooses the key suffix from the count. A count ending in 0, or from 11 to 14, gets _3.
        /// Last digit 1 gets _1, 2–4 gets _2, and 5–9 gets _3. Examples: 21 gives
        /// "inclination_days_1", 12 gives "_3" and 23 gives "_2". The 11–14 test looks at the whole
        /// value, so 111 gets _1.
        /// </summary>
        public static string GetLocatizedInclination(this int value, string key, bool withNumber = false) {
            string postfix = "";
            string res = value.ToString();

            if (value % 10 == 0)
                postfix = "_3";
            else if (value >= 11 && value < 15)
                postfix = "_3";
            else if (res[res.Length - 1] == '1')
                postfix = "_1";
            else {
                int n = int.Parse(res[res.Length - 1].ToString());

                if (n >= 2 && n <= 4) {
                    postfix = "_2";
                }
                else if (n >= 5 && n <= 9) {
                    postfix = "_3";
                }
            }

            var locTime = ("inclination_" + key + postfix).Translate();

            if (withNumber)
                locTime = value + " " + locTime;

            return locTime;
        }

        /// <summary>
        /// Same unit selection as GetTimeString, but with a colon after each unit except seconds
        /// and no labels. Example: 3725 with the defaults gives hours 1, minutes 2 and seconds 5,
        /// printed as "01:02:05". Days are never zero-padded.
        /// </summary>
        public static string GetDigitTimeString(this int value, int periodsCount = 4, bool showZeros = false, bool alwaysTwoDigits = true) {
            if (value < 0) return "<0";

            int days = value / 86400;               //Кол-во дней осталось
            int minus = value - days * 86400;       //Время за минусом дней
            int hours = minus / 3600;               //Кол-во часов осталось
            minus = minus - hours * 3600;           //Время за минусом часов
            int minutes = minus / 60;               //Кол-во минут осталось
            int seconds = (minus - minutes * 60) % 60; //Кол-во секунд осталось

            string daysStr = ":";
            string hoursStr = ":";
            string minutesStr = ":";
            string secondsStr = ":";

            daysStr = days + daysStr;
            hoursStr = (hours > 9 || !alwaysTwoDigits ? hours.ToString() : "0" + hours) + hoursStr;
            minutesStr = (minutes > 9 || !alwaysTwoDigits ? minutes.ToString() : "0" + minutes) + minutesStr;
            secondsStr = seconds > 9 || !alwaysTwoDigits ? seconds.ToString() : "0" + seconds;

            bool l1 = false;
            bool l2 = false;
            bool l3 = false;
            bool l4 = false;

            switch (periodsCount) {
                case 1: {
                        l1 = days > 0;
                        l2 = !l1 && hours > 0;
                        l3 = !l1 && !l2 && minutes > 0;
                        l4 = !l1 && !l2 && !l3 && seconds > 0;
                        break;
                    }
                case 2: {
                        l1 = days > 0;
                        l2 = l1 || hours > 0;
                        l3 = (l2 && !l1 || !l2 && minutes > 0 || !l2 && showZeros);
                        l4 = !l2;
                        break;
                    }
                case 3: {
                        l1 = days > 0;
                        l2 = l1 || hours > 0 || showZeros;
                        l3 = l1 || l2 || minutes > 0 || showZeros;
                        l4 = !l1;
                        break;
                    }
                case 4: {
                        l1 = days > 0 || showZeros;
                        l2 = l1 || hours > 0 || showZeros;
                        l3 = l1 || l2 || minutes > 0 || showZeros;
                        l4 = true;
                        break;
                    }
            }
            string result = "";

            if (l1) {
                result += daysStr;
            }
            if (l2) {
                result += hoursStr;
            }
            if (l3) {
                result += minutesStr;
            }
            if (l4) {
                result += secondsStr;
            }
            return result;
        }

        /// <summary>
        /// Offset of an item's center so that a row of equal items is centered on 0, with a step of
        /// itemSize + spacing. Example: 4 items of size 100 with spacing 20 have a step of 120, and
        /// the first sits at -60 - 120 = -180, giving -180, -60, 60 and 180. With 3 items the first
        /// is at -120, giving -120, 0 and 120.
        /// </summary>
        public static float GetCenteredItemPos(int itemsCount, int itemIndex, float itemSize, float spacing)
        {
            if (itemsCount % 2 == 0)
                return -(itemSize + spacing) / 2f - (itemSize + spacing) * (itemsCount / 2 - 1) + (itemSize + spacing) * itemIndex;
            else
                return -(itemSize + spacing) * (itemsCount / 2) + (itemSize + spacing) * itemIndex;
        }
    }
}
