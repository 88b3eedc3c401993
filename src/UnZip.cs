/*
 * Extracts a zip archive with DotNetZip synchronously, overwriting existing files, and reports
 * success or failure along with the caller's alias through one stored callback. unZipFile saves
 * its arguments in static fields, and tryUnZipFile and unpackCompleted then read them, so calls
 * must not overlap.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using Ionic.Zip;

public static class UnZip {

  public delegate void CallbackUnpackCompleted(bool isCompleted, string alias);
  public static event CallbackUnpackCompleted callbackUnpackCompleted;


  private static bool isCompleted = false;
  private static string exportLocation = System.String.Empty;
  private static string zipFilePath = System.String.Empty;
  private static string alias = System.String.Empty;

  public static void unZipFile(string zipFilePath, string exportLocation, string alias, CallbackUnpackCompleted callback) {
    // This is an assignment, not +=, so each call replaces the previous subscriber.
    callbackUnpackCompleted = callback;
    UnZip.exportLocation = exportLocation;
    UnZip.zipFilePath = zipFilePath;
    UnZip.alias = alias;
    tryUnZipFile();
  }

  private static void tryUnZipFile() {
    try {
      using (ZipFile zip = Ionic.Zip.ZipFile.Read(zipFilePath)) {
        zip.ExtractAll(exportLocation, ExtractExistingFileAction.OverwriteSilently);
      }
      isCompleted = true;
    }
    catch {
      isCompleted = false;
    }
    unpackCompleted();
  }

  private static void unpackCompleted() {
    if (callbackUnpackCompleted != null) {
      callbackUnpackCompleted(isCompleted, alias);
    }
  }

  public static void ResetcallbackUnpackCompleted()
  {
	callbackUnpackCompleted = null;
  }
}
