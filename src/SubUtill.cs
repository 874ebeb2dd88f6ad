using System;
using System.Collections.Generic;
using System.Reflection;
using ChemiJson;
using UnityEngine;

/// <summary>
/// Shared helpers: the server clock, time text, account checks and the table row parser.
/// </summary>
public static class SubUtill
{
    /// <summary>Server time (seconds) from the login answer, and the engine time it arrived.</summary>
    private static int m_iServerTime = 0;
    private static float m_fServerTimeAt = 0f;

    public static void SetServerTime(int serverTime)
    {
        m_iServerTime = serverTime;
        m_fServerTimeAt = Time.realtimeSinceStartup;
    }

    /// <summary>The server time from the login answer plus the seconds run since.</summary>
    public static int GetServerTime()
    {
        return m_iServerTime + (int)(Time.realtimeSinceStartup - m_fServerTimeAt);
    }

    /// <summary>Seconds as "HH:MM:SS"; a negative span shows as zero.</summary>
    public static string GetStringTimeBySecond(int second)
    {
        if (second < 0)
            second = 0;
        return string.Format("{0:00}:{1:00}:{2:00}", second / 3600, second / 60 % 60, second % 60);
    }

    public static void ShowLog(string log)
    {
        Debug.Log(log);
    }

    /// <summary>An account id holds only letters and digits.</summary>
    public static bool MappingIdCheck(string id)
    {
        return IsLetterOrDigit(id);
    }

    /// <summary>A password holds only letters and digits.</summary>
    public static bool MappingPasswordCheck(string password)
    {
        return IsLetterOrDigit(password);
    }

    static bool IsLetterOrDigit(string str)
    {
        for (int i = 0; i < str.Length; i++)
        {
            char c = str[i];
            if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')))
                return false;
        }
        return true;
    }

    /// <summary>An int member of a JSON object; a missing key or a non-numeric value throws.</summary>
    public static int ParseInt(JsonObjectCollection data, string key)
    {
        return int.Parse(data[key].GetValue().ToString());
    }

    /// <summary>
    /// Reads a table's rows into T: each key of a row sets the field of that name (ints, floats,
    /// strings, bools, enums, int arrays, rows of ints as int[,], lists of ints or of rows). Unknown
    /// keys are skipped; a value of the wrong kind throws.
    /// </summary>
    public static List<T> ParseTable<T>(JsonArrayCollection rows) where T : new()
    {
        List<T> list = new List<T>();
        for (int i = 0; i < rows.Count; i++)
            list.Add((T)ParseRow(typeof(T), (JsonObjectCollection)rows[i]));
        return list;
    }

    static object ParseRow(Type type, JsonObjectCollection row)
    {
        object result = Activator.CreateInstance(type);
        foreach (JsonObject value in row)
        {
            FieldInfo field = type.GetField(value.Name);
            field.SetValue(result, ToFieldValue(value, field.FieldType));
        }
        return result;
    }

    static object ToFieldValue(JsonObject value, Type type)
    {
        if (type == typeof(int[]))
        {
            JsonArrayCollection arr = (JsonArrayCollection)value;
            int[] result = new int[arr.Count];
            for (int i = 0; i < arr.Count; i++)
                result[i] = (int)(double)arr[i].GetValue();
            return result;
        }
        if (type == typeof(int[,]))
        {
            JsonArrayCollection arr = (JsonArrayCollection)value;
            int width = arr.Count == 0 ? 0 : ((JsonArrayCollection)arr[0]).Count;
            int[,] result = new int[arr.Count, width];
            for (int i = 0; i < arr.Count; i++)
                for (int j = 0; j < width; j++)
                    result[i, j] = (int)(double)((JsonArrayCollection)arr[i])[j].GetValue();
            return result;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            JsonArrayCollection arr = (JsonArrayCollection)value;
            System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
            Type itemType = type.GetGenericArguments()[0];
            for (int i = 0; i < arr.Count; i++)
                list.Add(itemType.IsClass && itemType != typeof(string) ? ParseRow(itemType, (JsonObjectCollection)arr[i]) : ToFieldValue(arr[i], itemType));
            return list;
        }
        if (type == typeof(string))
            return value.GetValue().ToString();
        if (type.IsEnum)
            return Enum.ToObject(type, (int)(double)value.GetValue());
        return Convert.ChangeType(value.GetValue(), type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
