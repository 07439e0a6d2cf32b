using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Marks a GameObject whose state SceneChanger stores before leaving a room and restores on return.
/// </summary>
public class SaveMe : MonoBehaviour
{
	/// <summary>
	/// When true, the object's local position is neither stored nor restored.
	/// </summary>
	public bool noTransformSave = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
