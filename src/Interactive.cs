/*
 * Runs a world object that offers up to two options, each defined by the Action and Requirement
 * components on its own separate object. Awake gathers those components. Update recomputes each
 * option's enabled flag every frame from its requirements and, while the menu is visible, shows
 * the blocked effects. InteractivesManager drives the rest: it passes in the camera distance
 * through UpdateForDist, reads CouldBeActive, and calls Activate or Deactivate on the menu. The
 * DoOption methods either run the option's actions or play the disabled sound, and the
 * StartCooldown methods flash a label copy and put the manager on cooldown.
 */
using UnityEngine;
using TMPro;

public class Interactive : MonoBehaviour
{
    /// <summary>
    /// When true, Awake registers with InteractivesManager, so InteractivesManager.instance must
    /// already be assigned; when false, RegisterWithManager must be called before this object is
    /// ever considered.
    /// </summary>
    [SerializeField] private bool registerOnStart = true;
    [SerializeField] private bool stopWalkAfterAction = false;
    
    [SerializeField] private bool option1BusyHands = true;
    [SerializeField] private bool option1WalkTo = true;
    [SerializeField] private bool option2BusyHands = true;
    [SerializeField] private bool option2WalkTo = true;
    [SerializeField] private string option1HandAnimName = "interact-controls1";
    [SerializeField] private string option2HandAnimName = "interact-controls2";
    [SerializeField] private float option1CooldownSecs = 1;
    [SerializeField] private float option2CooldownSecs = 1;
    /// <summary>
    /// showDist controls only the marker, while activeDist decides whether CouldBeActive lets this
    /// object be picked at all.
    /// </summary>
    [SerializeField] private float showDist = 3;
    [SerializeField] private float activeDist = 3;

    /// <summary>
    /// Left unassigned, the option's arrays stay null, so HasOption1 returns false and
    /// DoOption1Actions does nothing while enabled.
    /// </summary>
    [SerializeField] private GameObject option1ActionsObject;
    [SerializeField] private GameObject option2ActionsObject;
    [SerializeField] private TextMeshPro option1Label;
    [SerializeField] private TextMeshPro option2Label;
    
    /// <summary>
    /// Every renderer under this object is turned on while the option is blocked and off while it
    /// is allowed.
    /// </summary>
    [SerializeField] private Renderer option1BlockedEffect;
    [SerializeField] private Renderer option2BlockedEffect;

    [SerializeField] private ShrinkHider markerHider;
    [SerializeField] private ShrinkHider menuHider;
    
    [SerializeField] private AudioClip disabledActionSound;
    
	private bool opt1Enabled = true;
	private bool opt2Enabled = true;
	
	Action[] option1Actions;
	Action[] option2Actions;
	
	Requirement[] option1Requirements;
	Requirement[] option2Requirements;
	
	/// <summary>
	/// Holds 0 until the first UpdateForDist call, so CouldBeActive returns true before then.
	/// </summary>
	private float distToCam;
	
	void Awake()
	{
		if(registerOnStart)
		{
			RegisterWithManager();
		}
		
		if(option1ActionsObject)
		{
			option1Actions = option1ActionsObject.GetComponents<Action>();
			option1Requirements = option1ActionsObject.GetComponents<Requirement>();
		}
		if(option2ActionsObject)
		{
			option2Actions = option2ActionsObject.GetComponents<Action>();
			option2Requirements = option2ActionsObject.GetComponents<Requirement>();
		}
	}
	
	void Update()
	{
		// Starts true and is cleared by any unmet requirement. There is no early exit, so
		// RequirementMet runs on every requirement each frame; with two requirements where one
		// fails, the result is false.
		opt1Enabled = true;
		if(option1Requirements != null)
		{
			foreach(Requirement r in option1Requirements)
			{
				if(!r.RequirementMet())
				{
					opt1Enabled = false;
				}
			}
		}
		
		opt2Enabled = true;
		if(option2Requirements != null)
		{
			foreach(Requirement r in option2Requirements)
			{
				if(!r.RequirementMet())
				{
					opt2Enabled = false;
				}
			}
		}
		
		// While the menu is hidden, the blocked renderers keep whatever state they last had.
		if(menuHider.IsShowing())
		{
			if(option1BlockedEffect)
			{
				SetEnabledChildRenderers(option1BlockedEffect.gameObject, !opt1Enabled);
			}
			if(option2BlockedEffect)
			{
				SetEnabledChildRenderers(option2BlockedEffect.gameObject, !opt2Enabled);
			}
		}
	}
	
	void SetEnabledChildRenderers(GameObject aObject, bool aEnabled)
	{
		// GetComponentsInChildren also returns renderers on aObject itself.
		Renderer[] theRenderers = aObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in theRenderers)
		{
			r.enabled = aEnabled;
		}
	}
	
	/// <summary>
	/// The manager calls this each LateUpdate outside cooldown. With showDist 3, a distance of 2.5
	/// shows the marker but leaves the menu to Activate, while 3.5 hides both the marker and the
	/// menu.
	/// </summary>
	public void UpdateForDist(float aDist)
    {
        if(aDist <= showDist)
        {
            markerHider.Show();
        }
        else
        {
            markerHider.Hide();
			menuHider.Hide();
        }
        
        distToCam = aDist;
    }
    
    public bool StopWalkAfterAction()
    {
        return stopWalkAfterAction;
    }

    public bool HasOption1()
    {
        return option1Actions != null && option1Actions.Length > 0;
    }

    public bool HasOption2()
    {
        return option2Actions != null && option2Actions.Length > 0;
    }

    public bool Option1BusyHands()
    {
        return option1BusyHands;
    }

    public bool Option2BusyHands()
    {
        return option2BusyHands;
    }

    public bool Option1WalkTo()
    {
        return option1WalkTo;
    }

    public bool Option2WalkTo()
    {
        return option2WalkTo;
    }

    public string Option1AnimName()
    {
        return option1HandAnimName;
    }

    /// <summary>
    /// Uses the opt1Enabled value from the last Update. The sound cap is told the cooldown length
    /// before any action runs, even when the array is empty.
    /// </summary>
    public void DoOption1Actions()
    {
        if(opt1Enabled)
		{
			if(option1Actions != null)
			{
				GameManager.instance.CapSounds().BeganActionWithLength(option1CooldownSecs);
				foreach(Action a in option1Actions)
				{
					a.DoAction();
				}
			}
		}
		else
		{
			// Plays on this object's AudioSource.
			audio.PlayOneShot(disabledActionSound);
		}
    }

    public void StartOption1Cooldown()
    {
		if(option1Label)
		{
			// The copy is made without a parent, so copying lossyScale into localScale gives it
			// the original's world size. Only the copy gets TextPulseAndDie; the original label
			// stays as it is.
			GameObject theFlashingLabel = (GameObject)GameObject.Instantiate(option1Label.gameObject, option1Label.transform.position, option1Label.transform.rotation);
			theFlashingLabel.transform.localScale = option1Label.transform.lossyScale;
			theFlashingLabel.AddComponent<TextPulseAndDie>();
		}
        // This deactivates every registered interactive and pauses selection for
        // option1CooldownSecs.
        InteractivesManager.instance.CooldownForSecs(option1CooldownSecs);
    }

    public string Option2AnimName()
    {
        return option2HandAnimName;
    }

    /// <summary>
    /// Mirrors DoOption1Actions, but uses option 2's flag, actions and cooldown.
    /// </summary>
    public void DoOption2Actions()
    {
        if(opt2Enabled)
		{
			if(option2Actions != null)
			{
				GameManager.instance.CapSounds().BeganActionWithLength(option2CooldownSecs);
				foreach(Action a in option2Actions)
				{
					a.DoAction();
				}
			}
		}
		else
		{
			audio.PlayOneShot(disabledActionSound);
		}
		   
    }

    public void StartOption2Cooldown()
    {
		if(option2Label)
		{
			GameObject theFlashingLabel = (GameObject)GameObject.Instantiate(option2Label.gameObject, option2Label.transform.position, option2Label.transform.rotation);
			theFlashingLabel.transform.localScale = option2Label.transform.lossyScale;
			theFlashingLabel.AddComponent<TextPulseAndDie>();
		}
        InteractivesManager.instance.CooldownForSecs(option2CooldownSecs);
    }

    public bool CouldBeActive()
    {
        return distToCam <= activeDist;
    }

    public void Activate()
    {
        menuHider.Show();
    }

    public void Deactivate()
    {
        menuHider.Hide();
    }

    public void UnregisterWithManager()
    {
        // The markers are hidden without animation so they vanish at once; registering again only
        // adds the object back to the list.
        InteractivesManager.instance.RemoveInteractive(this);
        markerHider.HideNoAnim();
        menuHider.HideNoAnim();
    }
    
    public void RegisterWithManager()
    {
        // The manager's list accepts duplicates, and each RemoveInteractive call removes only one
        // entry.
        InteractivesManager.instance.AddInteractive(this);
    }
    
	void OnDestroy()
	{
		// Removes this object so the manager no longer iterates over it after destruction.
		InteractivesManager.instance.RemoveInteractive(this);
	}
}
