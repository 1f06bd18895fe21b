// Stand-in for the UI add-on: a text input field (only looked for on the selected object).
using UnityEngine;

public class UIInput : MonoBehaviour
{
}
