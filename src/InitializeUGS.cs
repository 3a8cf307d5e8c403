/*
 * Initializes Unity Gaming Services at scene start using the environment name from the serialized
 * field. Any failure is caught and logged, so the exception does not escape the async void Start.
 */
using UnityEngine;
using Unity.Services.Core;
using Unity.Services.Core.Environments;
using System;

public class InitializeUGS : MonoBehaviour
{
    public string environment = "production";



    async void Start()
    {
        try
        {
            var options = new InitializationOptions();
            options.SetEnvironmentName(environment);

            await UnityServices.InitializeAsync(options);
        }
        catch (Exception exception)
        {
            Debug.LogError("An error occurred during initialization: " + exception.Message);
        }
    }
}
