/*
 * Names the option flags; num, the last member, equals the count of flags before it (12).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public enum eCheck
{
    effects,
    textOnMap,
    lowEndPlatform,
    animations,
    bodies,
    controlField,
    showMouseTooltips,
    showBaseLabels,
    endTurnConfirmation,
    useColorSetup,
    colorSetupScaledResolution,
    fastMoves,
    num
}
