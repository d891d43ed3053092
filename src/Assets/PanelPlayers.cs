/*
 * Declares an empty UIBase-derived panel with only a parameterless constructor.
 */
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

namespace CyreLor.UI
{
    public class PanelPlayers : UIBase
    {
        public PanelPlayers()
        {
        }
    }
}
