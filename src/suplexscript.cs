/*
 * Animator state behaviour that holds a character reference and adds no callbacks.
 */
using UnityEngine;

public class suplexscript : StateMachineBehaviour
{
		public charactercombatmovement thischar;
}
