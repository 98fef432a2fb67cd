using UnityEngine;
using UnityEngine.UI;

public class PatientManager_AutoStart_Exercice : MonoBehaviour
{
    public Button startButton;

    private bool _autoStartNeeded = false;
    private bool _alreadyStart = false;

    
    // Start is called before the first frame update
    void Start()
    {
#if UNITY_EDITOR_WIN || UNITY_STANDALONE_WIN
        _autoStartNeeded = CommandLineArgs.Contains("autostart");
        if (_autoStartNeeded)
        {
            Debug.Log("[GPV3] Exercice : AutoStart needed");
        }
#endif

    }

    // Update is called once per frame
    void Update()
    {
        if (_autoStartNeeded && !_alreadyStart && startButton && startButton.gameObject.activeInHierarchy)
        {
            startButton.onClick.Invoke();
            Debug.Log("[GPV3] Exercice : AutoStart triggered");
            _alreadyStart = true;
        }

    }

}
