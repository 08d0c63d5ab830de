/*
 * Gives the provider method shape with no behavior: all bodies are empty except render, a
 * coroutine that yields one null frame and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GeometryProviderTemplate : ScriptableObject {

	public GeometryProviderTemplate()
	{
	}

    public void instantiate()
    {
    }

    public void RecalculateEdges(atlasType at)
    {

    }

    public IEnumerator render()
    {
        yield return null;
    }

    public void ShowEdges(atlasType at)
    {

    }

    public void HideEdges()
    {

    }
}
