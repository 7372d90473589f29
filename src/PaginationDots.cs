/*
 * Shows a row of page indicator dots, each a PaginationDot that swaps between an active and an
 * inactive Image. PaginationDots clones a hidden template dot under the template's own parent when
 * more dots are needed, and marks exactly one dot active. It remembers the last index, so
 * repeating the same index does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaginationDot : MonoBehaviour
{
    [SerializeField] public Image activeImage;
    [SerializeField] public Image inactiveImage;

    public void SetActive(bool isActive)
    {
        activeImage.gameObject.SetActive(isActive);
        inactiveImage.gameObject.SetActive(!isActive);
    }
}

public class PaginationDots : MonoBehaviour
{
    [SerializeField] public PaginationDot dotPrefab;

    [SerializeField] public Button prevButton;
    [SerializeField] public Button nextButton;

    private List<PaginationDot> _dots = new List<PaginationDot>();
    private int _prevActiveIndex = -1;
    
    private void Awake()
    {
        // The template only serves as the source for clones, so it is hidden to keep it from
        // showing as an extra dot.
        dotPrefab.gameObject.SetActive(false);
    }

    public void EnsureNumberOfDots(int numberOfDots)
    {
        while (_dots.Count < numberOfDots)
        {
            var dot = Instantiate(dotPrefab);
            dot.transform.SetParent(dotPrefab.transform.parent, false);
            dot.gameObject.SetActive(true);
            dot.SetActive(false);
            
            _dots.Add(dot);
        }
    }
    
    public void SetActiveIndex(int index)
    {
        if (index != _prevActiveIndex)
        {
            // Dots are only ever added, never removed, so the count never shrinks; for example,
            // SetActiveIndex(4) with three dots first creates two more.
            EnsureNumberOfDots(index + 1);
            
            for (int i = 0; i < _dots.Count; i++)
            {
                _dots[i].SetActive(false);
            }
            
            _dots[index].SetActive(true);
            _prevActiveIndex = index;
        }
    }
}
