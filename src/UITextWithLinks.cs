/*
 * Strips markup tags out of label text and records where each link tag opened and closed. That
 * record is then used to hit-test clicks and to produce one underline rectangle per link
 * character. The text setter fills _linkRanges and _links, and GetUnderlines and OnPointerClick
 * read them against the cached text generator layout. UIUnderline draws a quad for each rectangle
 * that GetUnderlines returns.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// This UI widget represents a Text Label.
/// </summary>
public class UITextWithLinks : Text, IPointerClickHandler
{
	/// <summary>
	/// Holds two entries per link: the stripped-text index of the character just before the link
	/// text (exclusive) and the index of its last character (inclusive). For
	/// a&lt;link="x"&gt;bc&lt;/link&gt; the pair is 0 and 2, which covers b and c.
	/// </summary>
	private readonly List<int> _linkRanges = new List<int>();
	private readonly List<string> _links = new List<string>();

	public Action<string> linkHandler { private get; set; }

	public override string text
	{
		get
		{
			return base.text;
		}

		set
		{
			_linkRanges.Clear();
			_links.Clear();

			string valueWithLinks = value;

			if (string.IsNullOrEmpty(valueWithLinks))
			{
				base.text = string.Empty;
				return;
			}

			StringBuilder tagBuilder = new StringBuilder();
			StringBuilder valueWithoutLinksBuilder = new StringBuilder();

			int tagCharactersCount = 0;
			bool tagOpen = false;
			// Every angle-bracket tag is removed, not only link tags; tagCharactersCount counts
			// the removed characters, so i minus it maps back into the stripped text.
			for (int i = 0; i < valueWithLinks.Length; i++)
			{
				char c = valueWithLinks[i];

				if (c == '<' && tagOpen == false)
				{
					tagOpen = true;
					tagCharactersCount++;
					continue;
				}

				if (c == '>' && tagOpen == true)
				{
					tagOpen = false;
					tagCharactersCount++;

					string tag = tagBuilder.ToString();
					tagBuilder = new StringBuilder();

					if (tag.StartsWith("link=\""))
					{
						// Drops the six-character link=" prefix and the closing quote, so link="x"
						// yields x.
						string link = tag.Substring(6, tag.Length - 7);
						_linkRanges.Add(i - tagCharactersCount);
						_links.Add(link);
					}
					else if (tag == "/link")
					{
						_linkRanges.Add(i - tagCharactersCount);
					}

					continue;
				}

				if (tagOpen)
				{
					tagBuilder.Append(c);
					tagCharactersCount++;
					continue;
				}

				valueWithoutLinksBuilder.Append(c);
			}

			base.text = valueWithoutLinksBuilder.ToString();
		}
	}

	public void GetUnderlines(float strokeWidth, List<Rect> listToPopulate)
	{
		List<Rect> rects = listToPopulate;

		listToPopulate.Clear();

		// Layout is regenerated for the stripped text before any character positions are read.
		cachedTextGenerator.PopulateWithErrors(text, GetGenerationSettings(rectTransform.rect.size), gameObject);
		// The generator works in canvas-scaled units; this converts its output back to local
		// units.
		float scaleFactor = 1.0f / canvas.scaleFactor;
		for (int i = 0; i < _linkRanges.Count; i += 2)
		{
			for (int rangeCharacterIndex = _linkRanges[i] + 1; rangeCharacterIndex <= _linkRanges[i + 1]; rangeCharacterIndex++)
			{
				var visibleCharacterCount = cachedTextGenerator.characterCount;
				if (rangeCharacterIndex >= visibleCharacterCount) break; // fix for crash when using rich text
				UICharInfo characterInfo = cachedTextGenerator.characters[rangeCharacterIndex];
				int lineIndex = 0;
				// Walks forward to the last line whose first character index does not exceed this
				// character.
				while (lineIndex < (cachedTextGenerator.lineCount - 1))
				{
					if (cachedTextGenerator.lines[lineIndex + 1].startCharIdx > rangeCharacterIndex) break;
					lineIndex++;
				}

				UILineInfo lineInfo = cachedTextGenerator.lines[lineIndex];
				Rect underlineRect = new Rect(characterInfo.cursorPos.x * scaleFactor,
											  (characterInfo.cursorPos.y - lineInfo.height + lineInfo.leading) * scaleFactor,
											  characterInfo.charWidth * scaleFactor,
											  strokeWidth * scaleFactor);
				rects.Add(underlineRect);
			}
		}
	}

	private void HandleCharacterClicked(int characterIndex)
	{
		for (int i = 0; i < _linkRanges.Count; i += 2)
		{
			// Uses the exclusive start and inclusive end stored by the setter; the link's index is
			// the pair index halved.
			if (characterIndex > _linkRanges[i] && characterIndex <= _linkRanges[i + 1])
			{
				int linkIndex = i / 2;
				string link = _links[linkIndex];

				if (linkHandler != null)
				{
					linkHandler(link);
				}
				else
				{
					Application.OpenURL(link);
				}
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Scaled by the canvas factor to match the generator's units, which is the reverse of the
		// conversion in GetUnderlines.
		Vector3 localMousePos = transform.InverseTransformPoint(eventData.position);
		float canvasFactor = canvas.scaleFactor;
		localMousePos.x *= canvasFactor;
		localMousePos.y *= canvasFactor;

		for (int i = 0; i < cachedTextGenerator.lines.Count; i++)
		{
			UILineInfo line = cachedTextGenerator.lines[i];
			if (localMousePos.y > line.topY || localMousePos.y < (line.topY - line.height)) continue;

			// The last line runs to the end of the generated characters.
			int endCharIndex = cachedTextGenerator.characterCount;
			if ((i + 1) < cachedTextGenerator.lineCount)
			{
				endCharIndex = cachedTextGenerator.lines[i + 1].startCharIdx;
			}

			for (int characterIndex = line.startCharIdx; characterIndex < endCharIndex; characterIndex++)
			{
				UICharInfo character = cachedTextGenerator.characters[characterIndex];
				if (localMousePos.x >= character.cursorPos.x && localMousePos.x <= (character.cursorPos.x + character.charWidth))
				{
					HandleCharacterClicked(characterIndex);
				}
			}
		}
	}
}
