/*
 * On button click, writes both dropdowns' selected indices to a label. It shows an error when the
 * placeholder dropdown reports -1, meaning nothing is selected.
 */
using TMPro;
using UnityEngine;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {            
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:" + "\n" 
              + dropdownWithoutPlaceholder.value + " - " 
              + dropdownWithPlaceholder.value
            : "Error: Please make a selection";
    }
}
