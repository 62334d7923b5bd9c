/*
 * MScene subclass adding no members; MFinish derives from it.
 */
using UnityEngine;

public class MPopup : MScene {


}
