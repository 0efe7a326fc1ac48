/*
 * Runs a paged tutorial overlay. Show builds the steps, switches GameManager to Pause and displays
 * the current step. Each OnClick closes that step, advances and displays the next one. The final
 * click records TutorialCompleted, saves, hides the overlay and window, and returns to Play. A
 * step can lift a real menu button above the overlay so that clicking it advances the tutorial.
 * That button's parent and sibling index are restored when the step closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {

	public Text message;
	public RectTransform arrow;
	public RectTransform whale_menu;
	public RectTransform upgrages;
	public RectTransform window;
	public Button clicker;
	public RectTransform popup;
	/// <summary>
	/// One message per step, 17 in all, matching the 17 steps that InitSteps builds.
	/// </summary>
	string[] messages = new string[]{ "欢迎来到海洋3D蓝琼模拟，现在你是一个正式的玩家。 享受吧!  ",
		"它很容易控制你的鱼。 使用左操纵杆向左/向右或向前/向后移动。  ",
		"使用右操纵杆向上或向下移动你的鱼。  ",
		"使用攻击按钮攻击敌人。",
		"使用跳跃按钮跳过水面。 只有当你的鱼浮在海面上时，你才能跳。  ",
		"注意氧气指示器。 如果空气变低了，你需要上去呼吸新鲜空气。  ",
		"你也有健康指标，精力和饥饿。 你的鱼需要吃东西，如果你的饥饿指标越来越低，你的健康将开始下降。",
		"健康指标是非常重要的，如果它变得很低，你的鱼感觉很糟糕，如果指标达到零，你就会死亡。  ",
		"能量指标表明你的 鱼 现在有多强。 如果它变低，您的 鱼 将变得虚弱且缓慢。 休息一下再补充。 ",
		"完成任务你将获得金币。你可以花费金币来升级你的欧卡。",
		"点击 鱼 图标访问主菜单",
		"在这里你可以检查你的所有参数和你当前的任务。",
		"你也可以在这里检查你的宝宝和同伴。",
		"要结交你必须达到 5 级。要生孩子你必须达到 10 级。",
		"为了结成伴侣或宝宝，你需要找到另一个 鱼 并按下相应的按钮。",
		"在这里你也可以升级。 赚取金币并明智地将其用于升级。  ",
		"好运!" };


	/// <summary>
	/// InitSteps reads indices 1 to 10 and 15, so this array needs at least 16 entries.
	/// </summary>
	[Header ("pos: x, pos: y, rt: z")]
	public Vector3[] arrow_values;
	/// <summary>
	/// Index 0 places the popup for steps 1 to 10 and index 1 for steps 11 to 16. Step 0 keeps the
	/// zero default.
	/// </summary>
	public Vector2[] popup_positions;
	/// <summary>
	/// Display data for one step. arrow_value packs the arrow's position in x and y and its z
	/// rotation in z.
	/// </summary>
	class TutorialStep
	{
		public string message = string.Empty;
		public Vector3 arrow_value;
		public bool show_arrow = true;
		public RectTransform refered_object;
		public GameObject icons_parent;
		public Vector2 popup_position = new Vector2();

		public Vector2 ArrowPosition {
			get {
				return new Vector2 (arrow_value.x, arrow_value.y);
			}
		}

		public Vector3 ArrowRotation {
			get {
				return new Vector3 (0, 0, arrow_value.z);
			}
		}
	}
	List<TutorialStep> steps;

	public GameObject[] icons;

	int step = 0;

	void InitSteps ()
	{
		steps = new List<TutorialStep> ();
		steps.Add (new TutorialStep () {
			message = messages [0],
			show_arrow = false,
		});
		steps.Add (new TutorialStep () {
			message = messages [1],	            
			arrow_value = arrow_values [1],
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [2], 
			arrow_value = arrow_values [2], 
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [3], 
			arrow_value = arrow_values [3], 
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [4], 
			arrow_value = arrow_values [4], 
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [5], 
			arrow_value = arrow_values [5],
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [6], 
			arrow_value = arrow_values [6], 
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [7],
			arrow_value = arrow_values [7], 
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [8], 
			arrow_value = arrow_values [8],
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [9],
			arrow_value = arrow_values [9],
			popup_position = popup_positions [0],
		});
		// Lifts the whale_menu button, so pressing it advances this step.
		steps.Add (new TutorialStep () {
			message = messages [10],
			arrow_value = arrow_values [10],
			refered_object = whale_menu,
			popup_position = popup_positions [0],
		});
		steps.Add (new TutorialStep () {
			message = messages [11],
			show_arrow = false,
			popup_position = popup_positions [1],
		});
		steps.Add (new TutorialStep () {
			message = messages [12],
			show_arrow = false,
			popup_position = popup_positions [1],
		});
		steps.Add (new TutorialStep () {
			message = messages [13],
			show_arrow = false,
			popup_position = popup_positions [1],
		});
		steps.Add (new TutorialStep () {
			message = messages [14],
			show_arrow = false,
			popup_position = popup_positions [1],
		});
		steps.Add (new TutorialStep () {
			message = messages [15],
			arrow_value = arrow_values [15],
			refered_object = upgrages,
			popup_position = popup_positions [1],
		});
		steps.Add (new TutorialStep () {
			message = messages [16],
			show_arrow = false,
			popup_position = popup_positions [1],
		});
	}
	
	public void Show ()
	{
		// The steps are rebuilt on each Show from the current inspector values.
		InitSteps ();
		this.gameObject.SetActive (true);
		GameManager.Instance.ChangeState ("Pause");
		ShowStep ();
	}

	void Start ()
	{
		// The tutorial starts by itself when the component first starts. This class doesn't check
		// TutorialCompleted.
		Show ();
	}

	public void OnClick ()
	{
		// Must run before step++, because it reads the step being left.
		ClosePreviousStep ();
		step++;
		// With 17 steps, the click on step 16 makes step 17 and finishes the tutorial.
		if (step == steps.Count) {
			StaticData.TutorialCompleted = true;
			StaticData.Save ();
			this.gameObject.SetActive (false);
			window.gameObject.SetActive (false);
			GameManager.Instance.ChangeState ("Play");
			return;
		}
		ShowStep ();
	}

	void ShowStep ()
	{
		TutorialStep t_step = steps [step];
		message.text = t_step.message;
		popup.anchoredPosition = t_step.popup_position;
		arrow.gameObject.SetActive (t_step.show_arrow);
		if (t_step.show_arrow) {
			arrow.anchoredPosition = t_step.ArrowPosition;
			arrow.eulerAngles = t_step.ArrowRotation;
		}
		if (t_step.icons_parent != null) {
			t_step.icons_parent.SetActive (true);
		}
		if (t_step.refered_object != null) {
			previous_parent = t_step.refered_object.parent;
			previous_sibling_index = t_step.refered_object.GetSiblingIndex ();
			// Reparented as the overlay's last child, so it draws above the overlay's other
			// children. SetParent keeps its world position.
			t_step.refered_object.SetParent (transform);
			t_step.refered_object.GetComponent<Button> ().onClick.AddListener (OnClick);
			// Disables the general clicker, so only the lifted button advances this step.
			clicker.enabled = false;
		}
	}

	/// <summary>
	/// There is a single saved slot, which works because only one step at a time lifts a button.
	/// </summary>
	Transform previous_parent;
	int previous_sibling_index;

	void ClosePreviousStep ()
	{
		TutorialStep t_step = steps [step];
		if (t_step.icons_parent != null) {
			t_step.icons_parent.SetActive (false);
		}
		if (t_step.refered_object != null) {
			t_step.refered_object.SetParent (previous_parent);
			t_step.refered_object.SetSiblingIndex (previous_sibling_index);
			// Removing the listener stops the button from advancing the tutorial once it is back
			// in its menu.
			t_step.refered_object.GetComponent<Button> ().onClick.RemoveListener (OnClick);
			clicker.enabled = true;
		}
	}

}
