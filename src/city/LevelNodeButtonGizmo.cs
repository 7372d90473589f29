/*
 * Stores a branch name and a level number that defaults to 1.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class LevelNodeButtonGizmo : MonoBehaviour
    {
        public string branchName;
        public int level = 1;
    }
}
