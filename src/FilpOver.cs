/*
 * Declares an empty MonoBehaviour that adds no fields or behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class FilpOver : MonoBehaviour {

}
