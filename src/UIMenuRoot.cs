using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of one set of menus (the global chrome, or the title screen). Menus attach to it by type;
/// it keeps a stack of opened menus, the top one being active, and a modal (dialog) menu above
/// them. The global root lives across scenes.
/// </summary>
public class UIMenuRoot : MonoBehaviour {

	public enum UIMenuRootType {
		Global,
		Title
	}

	public delegate void LoadCompleteHandler(UIMenuRoot sender);

	public UIMenuRootType type;
	public UIFader fader;

	public event LoadCompleteHandler onLoadComplete;

	static readonly Dictionary<UIMenuRootType, UIMenuRoot> roots = new Dictionary<UIMenuRootType, UIMenuRoot>();

	Dictionary<MenuType, UIMenuController> menus = new Dictionary<MenuType, UIMenuController>();
	List<UIMenuController> stack = new List<UIMenuController>();
	UIMenuController modal;
	int modalCount;

	public static UIMenuRoot Title {
		get { return Get(UIMenuRootType.Title); }
	}

	public static UIMenuRoot Global {
		get { return Get(UIMenuRootType.Global); }
	}

	public static UIMenuRoot Get(UIMenuRootType type) {
		UIMenuRoot root;
		roots.TryGetValue(type, out root);
		return root != null ? root : null;
	}

	public static bool isLoaded(UIMenuRootType type) {
		return Get(type) != null;
	}

	/// <summary>
	/// Tells every open menu of every root that input is on or off.
	/// </summary>
	public static void EnableAllInput(bool enable) {
		foreach (var root in new List<UIMenuRoot>(roots.Values)) {
			if (root == null) {
				continue;
			}
			foreach (var menu in root.openMenus) {
				menu.SendEnableInput(enable);
			}
		}
	}

	public UIMenuController activeMenu {
		get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
	}

	public bool isOpen {
		get { return stack.Count > 0 || modalCount > 0; }
	}

	List<UIMenuController> openMenus {
		get {
			var open = new List<UIMenuController>();
			if (activeMenu != null) {
				open.Add(activeMenu);
			}
			if (modalCount > 0) {
				open.Add(modal);
			}
			return open;
		}
	}

	void Awake() {
		roots[type] = this;
		if (type == UIMenuRootType.Global) {
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start() {
		StartCoroutine(WaitForLoaders());
	}

	void OnDestroy() {
		if (roots.ContainsKey(type) && roots[type] == this) {
			roots.Remove(type);
		}
	}

	/// <summary>
	/// The loaders of the scene attach their menus in their own Start; the load is complete once
	/// none aimed at this root is left, a frame after this root started at the earliest.
	/// </summary>
	IEnumerator WaitForLoaders() {
		do {
			yield return null;
		} while (HasPendingLoader());

		if (onLoadComplete != null) {
			onLoadComplete(this);
		}
	}

	bool HasPendingLoader() {
		foreach (var loader in FindObjectsOfType<UIMenuLoader>()) {
			if (loader.targetUI == type) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Registers a menu by its type and moves it under this root, since its loader is destroyed
	/// straight after. A menu of the same type attached before (from an earlier scene) is replaced.
	/// </summary>
	public void Attach(UIMenuController menu) {
		UIMenuController old;
		if (menus.TryGetValue(menu.type, out old) && old != null && old != menu) {
			stack.Remove(old);
			Destroy(old.gameObject);
		}
		menus[menu.type] = menu;
		menu.root = this;
		menu.transform.parent = transform;
	}

	public UIMenuController FindMenu(MenuType menuType) {
		UIMenuController menu;
		menus.TryGetValue(menuType, out menu);
		return menu;
	}

	/// <summary>
	/// Closes the active menu and opens the given one above it. A menu already in the stack is
	/// returned to, closing the ones above it; the active menu itself is sent its open again (the
	/// League menu is reopened for another league).
	/// </summary>
	public void Open(MenuType menuType) {
		var menu = FindMenu(menuType);
		if (menu == null) {
			Debug.LogError("No menu of type " + menuType + " attached to " + type);
			return;
		}
		var previous = activeMenu;
		int index = stack.IndexOf(menu);
		if (index >= 0) {
			stack.RemoveRange(index, stack.Count - index);
		}
		stack.Add(menu);
		if (previous != null && previous != menu) {
			previous.SendClose();
		}
		menu.SendOpen();
	}

	/// <summary>
	/// Closes the active menu and reopens the one under it. When none is under it, the closed
	/// menu's defaultBackTarget is opened, if this root has it.
	/// </summary>
	public void CloseActive(bool immediate = false) {
		var closing = activeMenu;
		if (closing == null) {
			return;
		}
		stack.RemoveAt(stack.Count - 1);
		closing.SendClose(immediate);

		if (activeMenu != null) {
			activeMenu.SendOpen(immediate);
		} else {
			var back = FindMenu(closing.defaultBackTarget);
			if (back != null && back != closing) {
				stack.Add(back);
				back.SendOpen(immediate);
			}
		}
	}

	/// <summary>
	/// Opens the modal menu over whatever is open. Every call sends it an open, as each call stands
	/// for one more dialog on its stack.
	/// </summary>
	public void OpenModal(MenuType menuType) {
		modal = FindMenu(menuType);
		modalCount++;
		if (activeMenu != null && modalCount == 1) {
			activeMenu.SendEnableInput(false);
		}
		modal.SendOpen();
	}

	/// <summary>
	/// Sends one close to the modal menu per call. While dialogs are left it keeps the input focus
	/// that the close gave up; when the last one closes, input returns to the active menu.
	/// </summary>
	public void CloseModal() {
		if (modalCount == 0) {
			return;
		}
		modalCount--;
		modal.SendClose();
		if (modalCount > 0 && modal.defaultControlGroup != null) {
			modal.defaultControlGroup.Focus();
		}
		if (modalCount == 0 && activeMenu != null) {
			activeMenu.SendEnableInput(true);
		}
	}

	/// <summary>
	/// Hides a menu once its close has finished. A menu opened again in the meantime stays.
	/// </summary>
	public void Release(UIMenuController menu) {
		if (menu == activeMenu || (menu == modal && modalCount > 0)) {
			return;
		}
		menu.gameObject.SetActive(false);
		if (menu.externalObjects != null && menu.disableExternalObjectsOnHide) {
			foreach (var obj in menu.externalObjects) {
				obj.gameObject.SetActive(false);
			}
		}
	}
}
