// Stand-in for the Facebook SDK samples' MenuBase: OnGUI draws the menu through GetGui; a button
// is pressed when the start presses its label; results are logged.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        protected abstract void GetGui();

        protected bool Button(string label)
        {
            return GUI.Pressed(label);
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
                Debug.Log("Null Response");
            else if (!string.IsNullOrEmpty(result.Error))
                Debug.Log("Error Response: " + result.Error);
            else
                Debug.Log("Success Response: " + result.RawResult);
        }

        private void OnGUI()
        {
            GetGui();
        }
    }
}
