/*
 * Empty screen controller whose GameObject must also carry a DigitsManager component.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent (typeof (DigitsManager))]
public class TestRectTransformScreen : SSController {
}
