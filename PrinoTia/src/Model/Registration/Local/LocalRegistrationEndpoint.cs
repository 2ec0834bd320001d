/*
 * Stores one LocalRegistrationData as the file .programData inside a chosen folder, through
 * ZippedJsonSerializationHelper with a fixed password. Read and Write pass the same name, path and
 * password, so a change to one must be made to the other. Read yields null whenever there is
 * nothing it can load.
 */
using System;
using System.IO;
using AbCommons.Helper;
using PrinoTia.Helper;
using PrinoTia.Model.Registration.Local.Interfaces;
using PrinoTia.Model.Registration.Local.Models;

namespace PrinoTia.Model.Registration.Local
{
  public class LocalRegistrationEndpoint : ILocalRegistrationEndpoint
  {
    private readonly string _sourceFolder;

    private readonly string _password = "<REGISTRATION_FILE_PASSWORD>";

    private readonly string _registrationFile = ".programData";

    public LocalRegistrationEndpoint(string sourceFolder)
    {
      // The folder need not exist yet, because Write creates it when needed.
      Guard.ThrowIfNullOrWhitespace(sourceFolder, nameof(sourceFolder));
      _sourceFolder = sourceFolder;
    }

    public LocalRegistrationData Read()
    {
      if (!Directory.Exists(_sourceFolder)) return null;
      if (!File.Exists(Path.Combine(_sourceFolder, _registrationFile))) return null;

      try
      {
        LocalRegistrationData data =
          ZippedJsonSerializationHelper.DeserializeFromFileInZip<LocalRegistrationData>(
            _registrationFile, Path.Combine(_sourceFolder, _registrationFile), _password);
        return data;
      }
      catch (Exception)
      {
        //not interested in the reason
        //it's possible that the file can not be read and had to be overwritten
        return null;
      }
    }

    public void Write(LocalRegistrationData data)
    {
      Guard.ThrowIfNull(data, nameof(data));
      // Creating a folder that already exists does nothing. This call and the null guard sit
      // outside the try, so only their exceptions reach the caller.
      Directory.CreateDirectory(_sourceFolder);

      try
      {
        ZippedJsonSerializationHelper.SerializeToFileInZip(data, _registrationFile,
          Path.Combine(_sourceFolder, _registrationFile), _password);
      }
      catch (Exception)
      {
      }
    }
  }
}
