using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GPGParticipant
{
	public string participantId { get; set; }
}
