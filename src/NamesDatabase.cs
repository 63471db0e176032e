using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Stores an array of preset usernames and comments that can be used to populate the in-game comments chain,
/// provides a means of randomly selecting a username and comment from the list.
/// </summary>
[CreateAssetMenu(fileName = "Comment Database", menuName = "Comment Database", order = 2)]
public class NamesDatabase : ScriptableObject
{
    [SerializeField]
    private List<string> m_usernames = new List<string>();

    [SerializeField]
    private List<string> m_comments = new List<string>();

    public string GetRandomUsername()
    {
        // Random.Range with ints excludes the max, so every index is valid; an empty list throws.
        return m_usernames[Random.Range(0, m_usernames.Count)];
    }

    public string GetRandomComment()
    {
        return m_comments[Random.Range(0, m_comments.Count)];
    }

    /// <summary>
    /// Allows us to import a comma seperated CSV file
    /// ignoring whitespace and new lines
    /// assumes only single commas are used
    /// </summary>
    public void ImportNewStrings(string path)
    {
        // Make sure we're working with a new list
        m_usernames.Clear();
        m_comments.Clear();

        // Make sure we have a real file
        using (StreamReader reader = File.OpenText(path))
        {
            // Seach the file until we hit the end
            string line = string.Empty;
            while ((line = reader.ReadLine()) != null)
            {
                Debug.Log(line);
                // Convert the string on the line to an array by using comas as seperator
                string[] arr = line.Split(',');

                // Make sure we're not working with junk lines
                if (arr.Length != 2)
                {
                    Debug.LogError("Incorrect number of objects in resulting array");
                    continue;
                }

                // Add the values to our usernames list with formatting applied
                if (arr[0].Length > 0)
                {
                    // A colon is appended here so names are stored ready to show.
                    m_usernames.Add(string.Format("{0}:", arr[0]));
                }
                // Add the values to our comments list
                if (arr[1].Length > 0)
                {
                    m_comments.Add(arr[1]);
                }
            }
        }
    }
}
