using UnityEngine;

/// <summary>
/// The two-gun character; callers only test for its type.
/// </summary>
public class SBPC_Kali : SBPC {
}
