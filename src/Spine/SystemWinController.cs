using UnityEngine;

namespace Spine
{
    /// <summary>
    /// The result screen: shows the stage and the number of kills.
    /// </summary>
    public class SystemWinController : MonoBehaviour
    {
        public int crrStage;
        public int countKillE;
        public tk2dTextMesh textMeshStage, textMeshKill;

        private void Start()
        {
            textMeshStage.text = "Stage " + (crrStage + 1);
            textMeshStage.Commit();
            textMeshKill.text = countKillE.ToString();
            textMeshKill.Commit();
        }
    }
}
