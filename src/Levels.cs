/*
 * Returns its level objective array after activating only the first entry and deactivating the
 * rest, so objectives begin from the first one.
 */
using UnityEngine;

public class Levels : MonoBehaviour {

	public GameObject[] level;

    public  GameObject[] GetLevelObjectives()
    {
        for (int i = 0; i < level.Length; i++)
        {
            if (i == 0)
            {
                level[i].SetActive(true);
            }
            else
            {
                level[i].SetActive(false);
            }
            
           
        }

        return level;
    }

    
}
