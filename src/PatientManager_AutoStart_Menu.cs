using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PatientManager_AutoStart_Menu : MonoBehaviour
{

    public bool debug_simulateGPv3Args = false;

    public Button startButton;
    private bool _autoStartNeeded = false;
    private bool autostarted = false;
    private Image _autoStartImage;

    private void Awake()
    {
        _autoStartImage = GetComponent<Image>();
        if (_autoStartImage != null)
            _autoStartImage.enabled = true;
    }

    // Start is called before the first frame update
    void Start()
    {
#if UNITY_EDITOR_WIN || UNITY_STANDALONE_WIN
        _autoStartNeeded = CommandLineArgs.Contains("autostart");
        if (_autoStartNeeded)
        {
            Debug.Log("[GPV3] Menu : AutoStart needed");
        }
        else
        {
            if (_autoStartImage != null)
                _autoStartImage.enabled = false;
        }
#else 
        if (_autoStartImage != null)
                _autoStartImage.enabled = false;
#endif


    }


    // Update is called once per frame
    void Update()
    {
        if (_autoStartNeeded && startButton && startButton.gameObject.activeInHierarchy && !autostarted)
        {
            autostarted = true;
            StartCoroutine(ChangeSceneAfterFrame());
            Debug.Log("[GPV3] Menu : AutoStart triggered");
        }
    }

    IEnumerator ChangeSceneAfterFrame()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        startButton.onClick.Invoke();

    }

}
