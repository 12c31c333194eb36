/*
 * Shows only the child objects that belong to the level saved in PlayerPrefs and hides the rest.
 * It then reapplies the stored quality level.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour
{

    void Start()
    {

        string level = PlayerPrefs.GetString("LoadingLevel");

        foreach (Transform item in transform)
        {
            if (item.gameObject.tag == "mekan")
            {

                // A "mekan" object's name holds a comma-separated list of levels, and it stays
                // active if any entry matches.
                string[] Scenes = item.gameObject.name.Split(',');
                item.gameObject.SetActive(false);
                foreach (var scene in Scenes)
                {
                    if (scene == level)
                    {
                        item.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                // Other children stay active only when their name equals the level exactly.
                item.gameObject.SetActive(item.gameObject.name == level);
            }
        }

        Database.Instance.QualityLevel = Database.Instance.QualityLevel;
        Debug.Log("Level Selector Ended");
    }
}
