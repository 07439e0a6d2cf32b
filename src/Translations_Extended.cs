/*
 * Serializable English/German line pairs, grouped into sets of translation lines.
 */
using System;
using UnityEngine;

[Serializable]
public class Lines
{
	public string english = string.Empty;
	public string german = string.Empty;
}

[Serializable]
public class TranslationSets
{
	public Lines[] lines;
}
