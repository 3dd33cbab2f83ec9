// Android Native plug-in stand-in (the licence service is not rebuilt): the licence check's results.
public enum AN_LicenseRequestResult { LICENSED, NOT_LICENSED, RETRY }
