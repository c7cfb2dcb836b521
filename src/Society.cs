/*
 * A serializable society name paired with its mustBuy flag, printable through ToString.
 */
using UnityEngine;

[System.Serializable]
public class Society
{
	public string name;
	public bool mustBuy;
	
	public Society(string name, bool mustBuy)
	{
		this.name = name;
		this.mustBuy = mustBuy;
	}
	
	public override string ToString ()
	{
		return string.Format ("[Society - name: " + name + " - mustBuy: " + mustBuy + "]");
	}
}
