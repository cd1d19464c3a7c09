/*
 * Runs paged tutorials: in each group, child 0 steps back, child 1 steps forward, and the children
 * from index 2 on are pages, with one page shown at a time. Enabling the panel resets every group
 * to its first page, and stepping forward from the last page hides the panel.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {

	public Transform[] tutorialsGroup;

	void Start () {
		for (int i = 0; i < tutorialsGroup.Length; i++) {
			if (tutorialsGroup[i].GetChild(0).GetComponent<UIButton>()) {
				// The copy gives each closure its own group index instead of the shared loop
				// variable.
				int z = i;
				EventDelegate.Add(tutorialsGroup[z].GetChild(0).GetComponent<UIButton>().onClick,delegate {
					for (int j = 2; j < tutorialsGroup[z].childCount; j++) {
						// Because j must be above 2, the first page cannot step back; for example,
						// with page 4 active, page 4 hides and page 3 shows.
						if (j > 2 && tutorialsGroup[z].GetChild(j).gameObject.activeSelf) {
							tutorialsGroup[z].GetChild(j).gameObject.SetActive(false);
							tutorialsGroup[z].GetChild(j-1).gameObject.SetActive(true);
							break;
						}
					}
				});
				EventDelegate.Add(tutorialsGroup[z].GetChild(1).GetComponent<UIButton>().onClick,delegate {
					for (int j = 2; j < tutorialsGroup[z].childCount; j++) {
						// When the last page is active, forward hides the whole panel instead.
						if (j == tutorialsGroup[z].childCount - 1 && tutorialsGroup[z].GetChild(j).gameObject.activeSelf) {
							gameObject.SetActive(false);
						}else if (j < tutorialsGroup[z].childCount - 1 && tutorialsGroup[z].GetChild(j).gameObject.activeSelf) {
							tutorialsGroup[z].GetChild(j).gameObject.SetActive(false);
							tutorialsGroup[z].GetChild(j+1).gameObject.SetActive(true);
							break;
						}
					}
				});
			}
		}

	}

	void OnClick() {
		gameObject.SetActive(false);
	}

	void OnEnable () {
		for (int i = 0; i < tutorialsGroup.Length; i++) {
			if (tutorialsGroup[i].GetChild(0).GetComponent<UIButton>()) {
				// Show page 2 and hide every later page, so each opening starts from the
				// beginning.
				tutorialsGroup[i].GetChild(2).gameObject.SetActive(true);
				for (int j = 3; j < tutorialsGroup[i].childCount; j++) {
					tutorialsGroup[i].GetChild(j).gameObject.SetActive(false); 
				}
			}	
		}
	}
}
