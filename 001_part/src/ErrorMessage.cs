/*
 * Plain holder for an error reply's error, code and message strings.
 */
using UnityEngine;
public class ErrorMessage {
    public string error;
    public string code;
    public string message;
}
